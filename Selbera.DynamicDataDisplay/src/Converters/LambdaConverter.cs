/*
 * Adapts a delegate into an IValueConverter so binding converters can be built in code.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Selbera.DynamicDataDisplay.Converters
{
    [ValueConversion(typeof(object), typeof(object))]
    public class LambdaConverter : IValueConverter
    {
        private readonly Func<object, object> lambda;

        public LambdaConverter(Func<object, object> lambda)
        {
            // Rejecting null here lets Convert call the delegate without checking it.
            if (lambda == null) throw new ArgumentNullException("lambda");
            this.lambda = lambda;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the source value reaches the delegate; targetType, parameter and culture are
            // ignored.
            return lambda(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
