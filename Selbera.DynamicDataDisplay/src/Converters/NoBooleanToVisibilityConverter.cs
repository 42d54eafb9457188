/*
 * Two bool-to-Visibility converters with settable results. NoBooleanToVisibilityConverter inverts
 * the mapping, so true gives FalseTreatment. BooleanToVisibilityConverter keeps the mapping direct
 * and can also be written inline in XAML as a markup extension. In both, a null or non-bool input
 * counts as false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Selbera.DynamicDataDisplay.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class NoBooleanToVisibilityConverter : IValueConverter
    {
        public Visibility TrueTreatment { get; set; }
        public Visibility FalseTreatment { get; set; }

        public NoBooleanToVisibilityConverter()
        {
            TrueTreatment = Visibility.Visible;
            FalseTreatment = Visibility.Collapsed;
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isFalse = false;

            if (value != null && value is bool)
            {
                isFalse = (bool)value;
            }

            // true yields FalseTreatment (Collapsed by default). false, null or a non-bool yield
            // TrueTreatment (Visible by default).
            return isFalse ? FalseTreatment : TrueTreatment;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Collapsed maps back to true; Visible and Hidden both give false, whatever the
            // treatment properties are set to.
            return value is Visibility && (Visibility)value == Visibility.Collapsed;
        }
    }


    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToVisibilityConverter : MarkupExtension, IValueConverter
    {
        public Visibility TrueTreatment { get; set; }
        public Visibility FalseTreatment { get; set; }

        public BooleanToVisibilityConverter()
        {
            TrueTreatment = Visibility.Visible;
            FalseTreatment = Visibility.Collapsed;
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isTrue = false;

            if (value != null && value is bool)
            {
                isTrue = (bool)value;
            }

            return isTrue ? TrueTreatment : FalseTreatment;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible maps back to true, regardless of what TrueTreatment is set to.
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns a new converter carrying the same two treatments, so each XAML use gets its
            // own instance rather than the markup-extension object itself.
            return new BooleanToVisibilityConverter { FalseTreatment = this.FalseTreatment, TrueTreatment = this.TrueTreatment };
        }
    }
}
