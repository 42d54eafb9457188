/*
 * Provides a TextBox for product-key entry that accepts only a fixed key alphabet. IsInvalidChar
 * tests a single character. WndProc checks clipboard text with its dashes removed before letting a
 * paste through. The first bad character raises FindInvalidChar and cancels the paste; otherwise
 * Pasting is raised and the default paste runs. Typed keys are not filtered here, because the
 * hosting form calls IsInvalidChar from its KeyPress handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace CYLAVIO.UserInterface
{
    public class UcVerifyTextBox: TextBox
    {
        public delegate void OnPasting();
        public event OnPasting Pasting;

        public delegate void OnFindInvalidChar(char c);
        public event OnFindInvalidChar FindInvalidChar;

        public const int WM_PASTE = 0x302;

        private System.ComponentModel.IContainer components = null;

        public UcVerifyTextBox()
        {
            InitializeComponent();
        }

        public bool IsInvalidChar(char c)
        {
            bool result = false;

            // Backspace (8) and Ctrl+V (22) are control keys rather than key characters, so both
            // are allowed.
            if ((c == (char)8) || (c == (char)22)) return result;

            // The check ignores case, so 'b' passes as 'B'; vowels, L, N, S, Z and the digits 0, 1
            // and 5 are rejected.
            result = !"BCDFGHJKMPQRTVWXY2346789".Contains(c.ToString().ToUpper());

            return result;
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg != WM_PASTE)
                base.WndProc(ref m);
            else
            {
                IDataObject clipData = Clipboard.GetDataObject();

                if (clipData.GetDataPresent(DataFormats.Text))
                {
                    string str = (String)clipData.GetData(DataFormats.Text);
                    if (str == null) return;

                    str = str.Replace("-", "").ToUpper();
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (IsInvalidChar(str[i]))
                        {
                            if (FindInvalidChar != null) FindInvalidChar(str[i]);
                            return;
                        }
                    }
                }

                // Pasting fires before the text changes, so the form can mark the TextChanged that
                // follows as a paste.
                if (Pasting != null) Pasting();
                base.WndProc(ref m);
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
