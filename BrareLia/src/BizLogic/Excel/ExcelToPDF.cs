/*
 * Converts an Excel file to PDF by handing the source path to AsposeHelper and writing the result
 * to the target path. Any exception is logged and turned into a false result. The readiness check
 * returns true without inspecting the machine.
 */
using System;
using BrareLia.BizLogic.DataloggerRecord.Excel;


namespace BrareLia.BizLogic.Excel
{
    /// <summary>
    /// 该类用于转换Excel文档为PDF文档
    /// <p>使用ASPOSE方式</p>
    /// </summary>
    public class ExcelToPDF
    {
        /// <summary>
        /// 将excel文档转为pdf文档
        /// </summary>
        /// <param name="sourcePath">excel源文件的路径</param>
        /// <param name="targetPath">将要保存的pdf文件路径</param>
        /// <returns>成功返回true,失败返回false</returns>
        public static bool XLSConvertToPDF(string sourcePath,string targetPath)
        {
            try
            {
                AsposeHelper excelHelper = new AsposeHelper(sourcePath);
                excelHelper.WriteToFile(targetPath);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 检查是否已经具备pdf转换能力
        /// </summary>
        /// <returns></returns>
        public static bool IsReadyToTurnPDF()
        {
            // This returns true unconditionally. It makes none of the version or add-in checks
            // that OfficeHelper.IsSupportExcelToPDF performs.
            return true;
        }
    }
}
