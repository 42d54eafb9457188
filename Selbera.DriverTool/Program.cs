using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Selbera.Drivers.DriverInstaller.Forms;

namespace Selbera.DriverTool
{
    /// <summary>
    /// Selbera.DriverTool.exe &lt;culture&gt;: shows the USB driver window in the caller's language; the window finds the
    /// attached devices itself.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(args[0]);
            Application.EnableVisualStyles();
            Application.Run(new frmSetupDrivers());
        }
    }
}
