// Stand-in for DMSkin's DMLabel (namespace DMSkin.Controls), which no package registry serves. The original draws
// an icon-font glyph chosen by DM_Key; this one draws a plain symbol per key, in DM_Color or, for the keys whose
// icon carries its own colour (ok/success green, error red), in that colour. Only the keys LogII's module items use.
using System.Drawing;
using System.Windows.Forms;

namespace DMSkin.Controls
{
    public enum DMLabelKey
    {
        DM_Done,
        DM_EYE,
        DM_EYE_SLASH,
        DM_To_Do,
        Input_Switch_ON,
        Input_Switch_OFF,
        Open_Record,
        Stop_Recordd,
        SJ_JL_SBXZ1_K,
        SJ_JL_SBXZ2_K,
        StatusOF_0xF011,
        StatusON_0xF012,
        error,
        success,
        numError,
        numOk,
        // The single-module item toggles between these two by number (0xa9 = recorded, 0xaa = not recorded).
        Record_On = 0xa9,
        Record_Off = 0xaa,
    }

    public class DMLabel : Label
    {
        private DMLabelKey key;
        private Color color = Color.Black;
        private float fontSize = 12F;

        public DMLabel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
        }

        public DMLabelKey DM_Key { get { return key; } set { key = value; Invalidate(); } }
        public Color DM_Color { get { return color; } set { color = value; Invalidate(); } }
        public float DM_Font_Size { get { return fontSize; } set { fontSize = value; Invalidate(); } }
        /// <summary>The glyph the original's icon font shows for DM_Key; kept as set, the drawing follows DM_Key.</summary>
        public string DM_Text { get; set; }

        private string Symbol(out Color symbolColor)
        {
            symbolColor = color;
            switch (key)
            {
                case DMLabelKey.numOk: symbolColor = Color.ForestGreen; return "\u2714";
                case DMLabelKey.success: symbolColor = Color.ForestGreen; return "\u2714";
                case DMLabelKey.numError: symbolColor = Color.Red; return "\u2716";
                case DMLabelKey.error: symbolColor = Color.Red; return "\u2716";
                case DMLabelKey.DM_Done: return "\u2611";
                case DMLabelKey.DM_To_Do: return "\u2610";
                case DMLabelKey.DM_EYE: return "\u25C9";
                case DMLabelKey.DM_EYE_SLASH: return "\u25CB";
                case DMLabelKey.Input_Switch_ON:
                case DMLabelKey.StatusON_0xF012:
                case DMLabelKey.SJ_JL_SBXZ2_K:
                case DMLabelKey.Record_On: return "\u25CF";
                case DMLabelKey.Input_Switch_OFF:
                case DMLabelKey.StatusOF_0xF011:
                case DMLabelKey.SJ_JL_SBXZ1_K:
                case DMLabelKey.Record_Off: return "\u25CB";
                case DMLabelKey.Open_Record: return "\u25B6";
                case DMLabelKey.Stop_Recordd: return "\u25A0";
                default: return "?";
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color symbolColor;
            string symbol = Symbol(out symbolColor);
            using (Font font = new Font(Font.FontFamily, fontSize, FontStyle.Regular, GraphicsUnit.Point))
                TextRenderer.DrawText(e.Graphics, symbol, font, ClientRectangle, Enabled ? symbolColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
