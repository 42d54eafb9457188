using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrareLia.Base;
using BrareLia.Dpi;
using BrareLia.Forms;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The jobs that reach Windows services and the maker's helper programs (WMI, the registry, the update server,
    /// the driver tool, the restart).
    /// </summary>
    public class ServicesTests
    {
        [Fact]
        public void Diagnostics_WritesTheEnvironment_WithTheSystemWordLengthFromWmi()
        {
            // The expected length follows the host OS, so the check holds on 32-bit and 64-bit
            // machines. The line is tab-separated.
            Assert.Contains("SystemByteLength\t" + (Environment.Is64BitOperatingSystem ? "64" : "32"), new MyEnvironment().ToString());
        }

        [Fact]
        public void Tools_ShowsTheScalingOfTheDesktopKey()
        {
            // Mono's registry as the README's run command seeds it from stubs/Registry, where it is not seeded yet.
            string seed = Path.Combine(Path.GetDirectoryName(typeof(ServicesTests).Assembly.Location), "../../../stubs/Registry/CurrentUser/control panel/desktop/values.xml");
            string desktop = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser/control panel/desktop");
            string created = Directory.Exists(Path.GetDirectoryName(desktop)) ? desktop : Path.GetDirectoryName(desktop);
            // An existing desktop key is neither overwritten nor deleted; only a key this test
            // made is removed.
            bool seeded = !Directory.Exists(desktop);
            if (seeded)
            {
                Directory.CreateDirectory(desktop);
                File.Copy(seed, Path.Combine(desktop, "values.xml"));
            }
            try
            {
                using (var tools = new frmToolBox(DpiHelper.GetCurrentDpiSettings(), null))
                {
                    // The seeded values give 100 % scaling.
                    Assert.Equal("DPI: 100%", tools.Controls.Find("lblDpi", true).Single().Text);
                }
            }
            finally
            {
                if (seeded) Directory.Delete(created, true);
            }
        }

        [Fact]
        public void DpiCheck_Yes_SetsEachMonitorBackTo100PercentThroughTheHelper()
        {
            // A monitor of the Windows 8 scheme at 150 % in Mono's registry.
            string monitor = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser/control panel/desktop/permonitorsettings/test0000_00_07e3_3c");
            string created = monitor;
            while (!Directory.Exists(Path.GetDirectoryName(created))) created = Path.GetDirectoryName(created);
            Directory.CreateDirectory(monitor);
            File.WriteAllText(Path.Combine(monitor, "values.xml"), "<values><value name=\"DpiValue\" type=\"int\">2</value></values>");
            try
            {
                new DpiHelper { IsWin8Later = true }.ResetDpiWithUAC();
                // The helper writes 0 for the 100 % setting.
                Assert.Equal("0", XElement.Load(Path.Combine(monitor, "values.xml")).Element("value").Value);
            }
            finally
            {
                Directory.Delete(created, true);
            }
        }
    }
}
