/*
 * Decides whether the installed Excel can export PDF, and can launch the separate Office 2007
 * PDF/XPS add-in installer. Export is supported for any version above Office2007, or for exactly
 * Office2007 when the add-in component is detected. IsOffice2007AndNoInstallPDFCompoents reports
 * the one case the installer addresses. The installer path comes from GlobalParameters.
 */
using System.IO;
using BrareLia.Base;
using System.Diagnostics;


namespace BrareLia.BizLogic.Excel
{
    /// <summary>
    /// 判断Office版本、支持情况等
    /// </summary>
    public class OfficeHelper
    {
        /// <summary>
        /// 判断是否支持excel到pdf转化
        /// </summary>
        /// <returns></returns>
        public static bool IsSupportExcelToPDF()
        {
            // The enum is compared as an int, so this depends on OfficeVersion members being
            // ordered by release. Any value numerically above Office2007 counts as a newer Office.
            int officeVersion = (int)OfficeVersionHelper.GetOfficeVerson(OfficeAppType.Excel);

            //office2010,office2013,office2016
            if (officeVersion > (int)OfficeVersion.Office2007)
            {
                return true;
            }
            else if (officeVersion == (int)OfficeVersion.Office2007 && OfficeVersionHelper.IsInstallOffice2007PDFAndXPSComponent())
            {//office2007，且已经安装pdf插件
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 是否是office2007且没有安装pdf组件
        /// </summary>
        /// <returns></returns>
        public static bool IsOffice2007AndNoInstallPDFCompoents()
        {
           return  OfficeVersionHelper.GetOfficeVerson(OfficeAppType.Excel) == OfficeVersion.Office2007
                 && !OfficeVersionHelper.IsInstallOffice2007PDFAndXPSComponent();
        }

        /// <summary>
        /// 安装pdf插件
        /// </summary>
        public static void InstallOffice2007PDFAndXPSComponent()
        {
            string pdfcmpsPath = GlobalParameters.PDFcomponentPath;

            //插件路径不存在则直接返回
            if (!File.Exists(pdfcmpsPath))
            {
                return;
            }

            // This blocks the calling thread until the installer process exits. A missing
            // installer file returns silently above, with no result reported to the caller.
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo(pdfcmpsPath);
            p.Start();
            p.WaitForExit();
        }
    }


}
