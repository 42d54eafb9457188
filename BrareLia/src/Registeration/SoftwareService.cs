using System;
using System.Linq;
using System.Text;

using BrareLia.Configuration;
using CYLAVIO.UserInterface;
using System.Windows.Forms;
using BrareLia.DataAccess;
using BrareLia.BizLogic;


using System.Reflection;
using System.Security.Cryptography;
using System.IO;

namespace BrareLia.Registeration
{
    /// <summary>
    /// 软件许可服务，读取版本和进行验证
    /// </summary>
    sealed class SoftwareService
    {
        public static string CompanyName { get;private set;}
        public static string Copyright { get; private set; }
        public static string ProductName { get; private set; }
        public static string SoftVersion
        {
            get
            {
                Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build);
            }
        }

        private static Assembly deployAssembly;
        private static LicenseReader licenseReader;
        public static LicenseReader LicenseReader
        {
            get
            {
                // The first access creates the reader and calls Load; later accesses return the
                // same instance.
                if (licenseReader == null)
                {
                    if (licenseReader == null)
                    {
                        licenseReader = new LicenseReader();
                        licenseReader.Load();
                    }
                }

                return licenseReader;
            }
        }

        /// <summary>
        /// 软件验证
        /// </summary>
        /// <returns></returns>
        public static bool Validate()
        {
            bool rs = true;
            try
            {
                #region 通过调用SPA组件获取许可证状态
                string spa = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SPATools.exe";

                if (!System.IO.File.Exists(spa))
                {
                    MessageBox.Show(string.Format(LangService.Resources["SPA_FileMissingError"]));
                    rs = false;
                    return rs;
                }
                StringBuilder productVersionInfo = new StringBuilder();
                // The request has five fields, the first empty: "|<program
                // folder>|<company>|<product>|<language>".
                productVersionInfo.Append(string.Format("{0}|{1}|{2}|{3}|{4}", "", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), CompanyName, ProductName, LanguageSelect.SoftwareLangService.CurrentLanguageName));
                Assembly assembly = Assembly.LoadFile(spa);
                Type type = assembly.GetType("CYLAVIO.UserInterface.CDKeyVerifierV1");
                // Invokes the verifier as a public static method that takes the StringBuilder. The
                // result's ToString is then compared against ErrorCode member names.
                object result = type.InvokeMember("VerifySoftware", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.InvokeMethod, null, null,new object[] { productVersionInfo });
                #endregion

                if (ErrorCode.Success.ToString().Equals(result.ToString()))
                {
                    return true;
                }
                else if (ErrorCode.Invalid4001.ToString().Equals(result.ToString()))
                {
                    // Invalid4001 returns false without showing any message, unlike the other
                    // non-success codes.
                    return false;
                }
                else
                {
                    // For any other code, the message shown is the request string itself.
                    MessageBox.Show(productVersionInfo.ToString(), LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    rs = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the invoked method arrive wrapped in a
                // TargetInvocationException, so the inner message is shown. Failures with no inner
                // exception, such as a missing verifier type, return false silently.
                if (ex.InnerException != null)
                {
                    MessageBox.Show(ex.InnerException.Message, LangService.Resources["Info"], 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                rs = false;
            }
            return rs;
        }

        public static DeployVersionEnum GetDeployVersion()
        {
            try
            {
                string deployPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\BrareLia.DeployVersion.dll";
                if (!System.IO.File.Exists(deployPath))
                {
                    return DeployVersionEnum.InValid;
                }
                // Assembly.Load on a byte array leaves the file on disk unlocked; the loaded
                // assembly is kept in deployAssembly.
                byte[] sourceBytes = System.IO.File.ReadAllBytes(deployPath);

                deployAssembly = Assembly.Load(sourceBytes);

                AssemblyCompanyAttribute ac = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(deployAssembly, typeof(AssemblyCompanyAttribute));
                // Each attribute has to be present; a missing one causes a null dereference, which
                // the catch turns into InValid.
                CompanyName = ac.Company;

                AssemblyProductAttribute pa = (AssemblyProductAttribute)Attribute.GetCustomAttribute(deployAssembly, typeof(System.Reflection.AssemblyProductAttribute));
                ProductName = pa.Product;

                AssemblyCopyrightAttribute cra = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(deployAssembly, typeof(AssemblyCopyrightAttribute));
                Copyright =cra.Copyright;

                Type deployType = deployAssembly.GetType(string.Format("BrareLia.DeployVersion.{0}", "DeployVersion"));
                // Passing true lets Activator use a non-public parameterless constructor.
                object deployInstance = Activator.CreateInstance(deployType, true);
                //注册部署版本
                PropertyInfo depolyVersion = deployType.GetProperty("Version");
                object versionTypeObj = depolyVersion.GetValue(deployInstance, null);
                if (versionTypeObj != null)
                {
                    // The value's text must match a DeployVersionEnum member name or number;
                    // anything else throws and ends as InValid.
                    DeployVersionEnum deployVersion = (DeployVersionEnum)Enum.Parse(typeof(DeployVersionEnum), versionTypeObj.ToString());
                    return deployVersion;
                }
            }
            catch (System.Exception)
            {
            }
            // Reached when the Version property is null or when any step threw.
            return DeployVersionEnum.InValid;
        }
    }
}
