// Stand-in for the maker's separate T02 tips program (Tool\T02\T02_Tips.exe), which the source does not hold: a plain
// window titled by its name. The meter brings a running one forward by its process name and main window handle; under
// Mono every managed program bears the runtime's name and no window handle, so here a second start asks the running
// one to come forward and ends.
using System;
using System.IO;
using System.Windows.Forms;

namespace T02_Tips
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The running one holds a lock on this file of the user's and watches it for a later start's call.
            string running = Path.Combine(Path.GetTempPath(), "T02_Tips.running");
            var file = new FileStream(running, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                file.Lock(0, 1);
            }
            catch (IOException)
            {
                File.AppendAllText(running, "!");
                return;
            }
            var window = new Form { Text = "T02_Tips" };
            var watcher = new FileSystemWatcher(Path.GetDirectoryName(running), Path.GetFileName(running)) { SynchronizingObject = window };
            watcher.Changed += (sender, e) => { window.BringToFront(); window.Activate(); };
            watcher.EnableRaisingEvents = true;
            Application.Run(window);
        }
    }
}
