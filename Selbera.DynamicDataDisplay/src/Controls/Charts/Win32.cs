using System.Runtime.InteropServices;

namespace Selbera.DynamicDataDisplay.Controls.Charts
{
    /// <summary>
    /// The cursor position in screen coordinates, for dragging the legend.
    /// </summary>
    public static class Win32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32")]
        public static extern bool GetCursorPos(out POINT point);
    }
}
