// Run-time stand-in for WPF's ElementHost (WindowsFormsIntegration; WPF is a renderer that Mono lacks): a blank
// Windows Forms control that holds its WPF child and gives it its client size; the child is not drawn.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                ArrangeChild();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ArrangeChild();
        }

        private void ArrangeChild()
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
                element.Arrange(ClientSize.Width, ClientSize.Height);
        }
    }
}
