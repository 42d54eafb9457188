using System.Windows.Forms;

namespace BrareLia
{
    /// <summary>
    /// The program's question box: a Yes / No message box with a question icon.
    /// </summary>
    public static class MyMessageBox
    {
        /// <summary>
        /// Shows text under the caption and returns DialogResult.Yes or DialogResult.No (closing the
        /// box, which Mono allows with Esc, answers No).
        /// </summary>
        public static DialogResult ShowMsgBox(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes ? DialogResult.Yes : DialogResult.No;
        }
    }
}
