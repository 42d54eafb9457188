// Run-time stand-in for WPF's PresentationCore elements, routed events and mouse input (WPF is a renderer that Mono
// lacks): UIElement keeps the values set on it; nothing is drawn and no input arrives.
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible = 0, Hidden = 1, Collapsed = 2 }

    public enum FlowDirection { LeftToRight = 0, RightToLeft = 1 }

    public sealed class RoutedEvent
    {
        public RoutedEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEvent RoutedEvent { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : Visual
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        /// <summary>
        /// A plain property in this stub, unlike WPF's VisibilityProperty, so GetValue and SetValue
        /// do not reach it.
        /// </summary>
        public Visibility Visibility { get; set; }

        public bool IsHitTestVisible { get; set; } = true;

        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseMove;
        public event MouseWheelEventHandler MouseWheel;
        public event MouseButtonEventHandler PreviewMouseLeftButtonDown;
        public event MouseButtonEventHandler PreviewMouseLeftButtonUp;
    }
}

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }

    public class MouseWheelEventArgs : MouseEventArgs
    {
        public int Delta { get; private set; }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);
}
