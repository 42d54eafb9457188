using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BrareLia.Dpi
{
    /// <summary>
    /// A display mode: resolution, colour depth and refresh rate.
    /// </summary>
    public class DisplayData
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int BitsPerPixel { get; set; }
        public int Frequency { get; set; }
    }

    /// <summary>
    /// Reads and sets the primary display mode through user32.
    /// </summary>
    public static class Display
    {
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DISP_CHANGE_SUCCESSFUL = 0;
        private const int DM_BITSPERPEL = 0x40000, DM_PELSWIDTH = 0x80000, DM_PELSHEIGHT = 0x100000, DM_DISPLAYFREQUENCY = 0x400000;

        /// <summary>
        /// Sequential layout must match the native DEVMODE field for field. CharSet.Auto sets both
        /// the string width here and which user32 entry points are bound, so the two always agree.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
            public short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
            public int dmFields, dmPositionX, dmPositionY, dmDisplayOrientation, dmDisplayFixedOutput;
            public short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
            public int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);

        private static DEVMODE NewDevMode()
        {
            DEVMODE mode = new DEVMODE();
            // user32 reads dmSize to learn which DEVMODE layout it was given. It has to be set
            // before any call, so every DEVMODE here comes from this method.
            mode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            return mode;
        }

        private static DisplayData ToData(DEVMODE mode)
        {
            return new DisplayData { Width = mode.dmPelsWidth, Height = mode.dmPelsHeight, BitsPerPixel = mode.dmBitsPerPel, Frequency = mode.dmDisplayFrequency };
        }

        public static DisplayData GetCurrentDisplaySettings()
        {
            DEVMODE mode = NewDevMode();
            // ENUM_CURRENT_SETTINGS asks for the active mode instead of an indexed one. Returns
            // null, not an exception, when user32 reports failure.
            return EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref mode) ? ToData(mode) : null;
        }

        /// <summary>
        /// All modes the primary display supports, in the order the driver lists them.
        /// </summary>
        public static List<DisplayData> GetDisplaySettings()
        {
            List<DisplayData> list = new List<DisplayData>();
            DEVMODE mode = NewDevMode();
            // Mode indices start at 0, and the loop ends at the first index the call rejects. The
            // same DEVMODE is reused on every pass; ToData copies the four values out before the
            // next call overwrites them. Modes that differ only in fields ToData drops show up as
            // identical entries.
            for (int i = 0; EnumDisplaySettings(null, i, ref mode); i++)
            {
                list.Add(ToData(mode));
            }
            return list;
        }

        public static bool ChangeSettings(DisplayData data, out string message)
        {
            if (data == null)
            {
                message = "No display mode";
                return false;
            }
            DEVMODE mode = NewDevMode();
            mode.dmPelsWidth = data.Width;
            mode.dmPelsHeight = data.Height;
            mode.dmBitsPerPel = data.BitsPerPixel;
            mode.dmDisplayFrequency = data.Frequency;
            // ChangeDisplaySettings applies only the members flagged in dmFields, so a value set
            // above without its flag is ignored.
            mode.dmFields = DM_PELSWIDTH | DM_PELSHEIGHT | DM_BITSPERPEL | DM_DISPLAYFREQUENCY;
            // Flags 0 changes the mode dynamically without storing it in the registry.
            int result = ChangeDisplaySettings(ref mode, 0);
            message = result == DISP_CHANGE_SUCCESSFUL ? string.Empty : "ChangeDisplaySettings returned " + result;
            return result == DISP_CHANGE_SUCCESSFUL;
        }
    }
}
