using System.Drawing;

namespace Selbera.Drivers.DriverInstaller.Properties
{
    /// <summary>
    /// The form's images (blank placeholders: the originals are not in the repository) and texts.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank(int width, int height)
        {
            // A new, fully transparent bitmap on every get. Bitmap is IDisposable, so each caller
            // disposes its own copy.
            return new Bitmap(width, height);
        }

        internal static Bitmap banner => Blank(600, 60);
        internal static Bitmap _015 => Blank(48, 48);
        internal static Bitmap empty => Blank(16, 16);
        internal static Bitmap SelectionCurrent => Blank(16, 16);
        internal static Bitmap SelectionAll1 => Blank(16, 16);
        internal static Bitmap SelectionError => Blank(16, 16);

        /// <summary>
        /// Fixed English texts, the same whatever the UI culture.
        /// </summary>
        internal static string ManualInstallDriver => "Manual";
        internal static string AutoInstallDriver => "Auto";
        internal static string Installing => "Installing...";
        internal static string FinishInstaling => "Installed";
        internal static string FaildInstaling => "Install failed";
    }
}
