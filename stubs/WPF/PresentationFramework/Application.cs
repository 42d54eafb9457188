// Run-time stand-in for WPF's PresentationFramework application services, styles, templates and data conversion
// (WPF is a renderer that Mono lacks). LoadComponent cannot read the compiled XAML; it creates the named elements.
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        /// <summary>The program is a Windows Forms one and creates no WPF Application, so there is none (as on Windows).</summary>
        public static Application Current
        {
            get { return null; }
        }

        /// <summary>
        /// Stands in for loading a component's compiled XAML: every element field the XAML names that is still empty
        /// gets a new element of its type, so the code behind finds its named elements; they lie inside the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || !typeof(UIElement).IsAssignableFrom(field.FieldType) || field.GetValue(component) != null)
                    continue;
                ConstructorInfo constructor = field.FieldType.GetConstructor(Type.EmptyTypes);
                if (constructor == null || field.FieldType.IsAbstract)
                    continue;
                FrameworkElement element = constructor.Invoke(null) as FrameworkElement;
                field.SetValue(component, element);
                if (element == null)
                    continue;
                element.Name = field.Name;
                FrameworkElement owner = component as FrameworkElement;
                if (owner != null)
                    owner.NamedElements.Add(element);
            }
        }
    }

    public class Window : ContentControl
    {
    }

    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    public enum MessageBoxImage { None = 0, Hand = 16, Question = 32, Exclamation = 48, Asterisk = 64, Stop = 16, Error = 16, Warning = 48, Information = 64 }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>Shown with Windows Forms' message box; the button, icon and result values are the same numbers.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(messageBoxText, caption, (System.Windows.Forms.MessageBoxButtons)button, (System.Windows.Forms.MessageBoxIcon)icon);
        }
    }

    [Flags]
    public enum FrameworkPropertyMetadataOptions { None = 0, BindsTwoWayByDefault = 256 }

    public class FrameworkPropertyMetadata : PropertyMetadata
    {
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
            BindsTwoWayByDefault = (flags & FrameworkPropertyMetadataOptions.BindsTwoWayByDefault) != 0;
        }

        public bool BindsTwoWayByDefault { get; set; }
    }

    public abstract class SetterBase
    {
    }

    public class Setter : SetterBase
    {
        public Setter(DependencyProperty property, object value)
        {
            Property = property;
            Value = value;
        }

        public DependencyProperty Property { get; set; }

        public object Value { get; set; }
    }

    public sealed class SetterBaseCollection : Collection<SetterBase>
    {
    }

    public class Style
    {
        private readonly SetterBaseCollection setters = new SetterBaseCollection();

        public Style(Type targetType, Style basedOn)
        {
            TargetType = targetType;
            BasedOn = basedOn;
        }

        public Type TargetType { get; set; }

        public Style BasedOn { get; set; }

        public SetterBaseCollection Setters { get { return setters; } }
    }

    public class FrameworkElementFactory
    {
        public FrameworkElementFactory(Type type)
        {
            Type = type;
        }

        public Type Type { get; set; }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, Globalization.CultureInfo culture);

        object[] ConvertBack(object value, Type[] targetTypes, object parameter, Globalization.CultureInfo culture);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ValueConversionAttribute : Attribute
    {
        public ValueConversionAttribute(Type sourceType, Type targetType)
        {
            SourceType = sourceType;
            TargetType = targetType;
        }

        public Type SourceType { get; private set; }

        public Type TargetType { get; private set; }
    }
}
