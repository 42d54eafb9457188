using System;
using BrareLia.Dpi;

namespace BrareLia.UAC
{
    /// <summary>
    /// BrareLia.UAC.exe ReSetDPI &lt;IsWin8Later&gt;: loads the program's language as its start does, resets the display
    /// scaling as DpiHelper.ResetDpi does, in the registry scheme the caller read, and exits with 0.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            LangService.SetLang();
            DpiHelper dpiHelper = DpiHelper.GetCurrentDpiSettings();
            dpiHelper.IsWin8Later = bool.Parse(args[1]);
            dpiHelper.ResetDpi();
            return 0;
        }
    }
}
