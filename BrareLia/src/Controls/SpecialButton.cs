namespace BrareLia.Controls
{
    /// <summary>
    /// An ExButton used as one of a group of mutually exclusive choices; PressedButton is its pressed state.
    /// </summary>
    public class SpecialButton : ExButton
    {
        public bool PressedButton
        {
            get { return Press; }
            set { Press = value; }
        }
    }
}
