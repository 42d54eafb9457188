/*
 * Defines fixed UI colors as static read-only fields, each parsed once from a "#RRGGBB" string
 * when the class is first used; one of them is given a partial alpha of 102 out of 255.
 */
using System;
using System.Drawing;

namespace BrareLia.Base
{
    class MyColors
    {
        public static readonly Color TabContentNorth = FromHex("#C8D9ED");
        public static readonly Color TabContentSouth = FromHex("#E7F2FF");
        public static readonly Color PanelOverflowBackgroundPressed = FromHex("#7699C8");
        public static readonly Color PanelOverflowBackgroundSelectedSouth = Color.FromArgb(102, FromHex("#E8FFFD"));
        public static readonly Color MultiModuleNotWorking = FromHex("#F0F0F0");
        public static readonly Color MultiModuleNotSelect = FromHex("#F0F0F0");
        public static readonly Color Color1 = FromHex("#cddcf3");
        public static readonly Color Color2 = FromHex("#e5edfa");
        public static readonly Color MultiModuleSelectUp = FromHex("#00EEEE");
        public static readonly Color MultiModuleSelectDown = FromHex("#1C86EE");
        private static Color FromHex(string hex)
        {
            // Accepts six hex digits with or without a leading "#"; any other length throws.
            // Because FromHex runs inside the field initializers, such an error surfaces as a
            // TypeInitializationException on first use of the class. "#102030" yields red 16,
            // green 32, blue 48 at full opacity.
            if (hex.StartsWith("#"))
                hex = hex.Substring(1);

            if (hex.Length != 6) throw new Exception("Color not valid");

            return Color.FromArgb(
                int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
        }
    }
}
