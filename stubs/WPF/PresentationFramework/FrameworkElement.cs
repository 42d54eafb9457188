// Run-time stand-in for WPF's PresentationFramework elements and controls (WPF is a renderer that Mono lacks): they
// keep what is set on them (size, margin, alignment, content, children, text); nothing is laid out or drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;

[assembly: InternalsVisibleTo("WindowsFormsIntegration")]

namespace System.Windows
{
    public enum HorizontalAlignment { Left = 0, Center = 1, Right = 2, Stretch = 3 }

    public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2, Stretch = 3 }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));
        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), new PropertyMetadata(new Thickness()));

        public string Name { get; set; }

        public object DataContext { get; set; }

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        /// <summary>The size the element was last given (see Arrange).</summary>
        public double ActualWidth { get; private set; }

        public double ActualHeight { get; private set; }

        /// <summary>The elements its XAML names (see Application.LoadComponent); they lie inside it.</summary>
        internal readonly List<FrameworkElement> NamedElements = new List<FrameworkElement>();

        /// <summary>
        /// Stands in for WPF's layout: the element takes its own Width/Height or else the size offered (an ElementHost
        /// offers its client size), and offers that size on to the elements inside it.
        /// </summary>
        internal void Arrange(double width, double height)
        {
            // Margin and alignment are ignored here, while WPF's layout takes the margin off the
            // offered size.
            ActualWidth = double.IsNaN(Width) ? width : Width;
            ActualHeight = double.IsNaN(Height) ? height : Height;
            foreach (UIElement element in ElementsInside())
            {
                FrameworkElement inside = element as FrameworkElement;
                if (inside != null && inside != this)
                    inside.Arrange(ActualWidth, ActualHeight);
            }
        }

        internal virtual IEnumerable<UIElement> ElementsInside()
        {
            return NamedElements;
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); }
            set { SetValue(HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); }
            set { SetValue(VerticalAlignmentProperty, value); }
        }

        public event RoutedEventHandler Loaded;
    }

    public static class VisualStateManager
    {
        /// <summary>The stand-in controls have no templates, so no visual state is found (as WPF answers then).</summary>
        public static bool GoToState(FrameworkElement control, string stateName, bool useTransitions)
        {
            return false;
        }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Control));
        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(Control));
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<UIElement> ElementsInside()
        {
            List<UIElement> inside = new List<UIElement>(base.ElementsInside());
            if (Content is UIElement)
                inside.Add((UIElement)Content);
            return inside;
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class Expander : ContentControl
    {
        public event RoutedEventHandler Expanded;
        public event RoutedEventHandler Collapsed;
    }

    public class ItemsControl : Control
    {
    }

    public class ListView : Primitives.Selector
    {
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class Button : Primitives.ButtonBase
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class UIElementCollection
    {
        internal readonly List<UIElement> elements = new List<UIElement>();

        /// <summary>
        /// WPF throws for null or for an element already inside another panel; this stub adds
        /// either, so one element can be arranged from two panels.
        /// </summary>
        public int Add(UIElement element)
        {
            elements.Add(element);
            return elements.Count - 1;
        }
    }

    public abstract class Panel : FrameworkElement
    {
        private static readonly DependencyProperty ZIndexProperty =
            DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Panel), new PropertyMetadata(0));

        private readonly UIElementCollection children = new UIElementCollection();

        public UIElementCollection Children { get { return children; } }

        public static void SetZIndex(UIElement element, int value)
        {
            element.SetValue(ZIndexProperty, value);
        }

        internal override IEnumerable<UIElement> ElementsInside()
        {
            List<UIElement> inside = new List<UIElement>(base.ElementsInside());
            inside.AddRange(children.elements);
            return inside;
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public abstract class FrameworkTemplate
    {
    }

    public class ItemsPanelTemplate : FrameworkTemplate
    {
        public ItemsPanelTemplate(FrameworkElementFactory root)
        {
            VisualTree = root;
        }

        public FrameworkElementFactory VisualTree { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        public event SelectionChangedEventHandler SelectionChanged;
    }

    public class ButtonBase : ContentControl
    {
        public static readonly RoutedEvent ClickEvent = new RoutedEvent("Click");

        public event RoutedEventHandler Click;
    }
}
