/*
 * Combines several bound values into one Visibility for a multi-binding: AllTreatment when every
 * value holds, otherwise NonAllTreatment.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Selbera.DynamicDataDisplay.Converters
{
    /// <summary>
    /// Visible when every value is true or a non-null object.
    /// </summary>
    [ValueConversion(typeof(object[]), typeof(Visibility))]
    public class AllNotNullBooleanToVisibilityConverter : IMultiValueConverter
    {
        public Visibility AllTreatment { get; set; }
        public Visibility NonAllTreatment { get; set; }

        public AllNotNullBooleanToVisibilityConverter()
        {
            AllTreatment = Visibility.Visible;
            NonAllTreatment = Visibility.Collapsed;
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A bool counts as itself, null as false, and any other object,
            // DependencyProperty.UnsetValue included, as true. For example, {true, "x"} gives
            // AllTreatment and {true, null} gives NonAllTreatment. An empty array also yields
            // AllTreatment, because All is true when there are no elements.
            return values.All(v => { if (v is bool) return (bool)v; else if (v == null) return false; else return true; }) ? AllTreatment : NonAllTreatment;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
