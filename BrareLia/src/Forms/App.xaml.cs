/*
 * Turns chart axis tick positions, which are doubles holding DateTime or TimeSpan tick counts,
 * into WPF TextBlock labels for a DynamicDataDisplay axis. TickToDateConverter maps a double to a
 * DateTime and back. TickToDateLabelProvider uses one static converter instance, shared by all its
 * instances, to label each tick. It switches to a month-day format once the span from TimeStart to
 * the last tick reaches a whole day. TickToTimeSpanLabelProvider formats ticks as durations
 * instead.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Microsoft.Research.DynamicDataDisplay.Charts;
using System.Windows.Controls;
namespace BrareLia.Forms
{
    [ValueConversion(typeof(Double), typeof(DateTime))]
    public class TickToDateConverter : IValueConverter
    {
        /// <summary>
        /// Typed wrapper that goes through the explicit interface implementation with the current
        /// culture and unboxes the returned DateTime.
        /// </summary>
        public DateTime Convert(double tick)
        {
            var value = (DateTime)((IValueConverter)this).Convert(tick, typeof(DateTime), null, CultureInfo.CurrentCulture);
            return value;
        }
        public double ConvertBack(DateTime date)
        {
            var value = (double)((IValueConverter)this).ConvertBack(date, typeof(double), null, CultureInfo.CurrentCulture);
            return value;
        }
        #region IValueConverter 成员

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                if (targetType == typeof(DateTime))
                {
                    // Convert.ToInt64 rounds the double to the nearest tick. Negative values are
                    // clamped to zero, so -5.0 becomes DateTime.MinValue instead of reaching the
                    // constructor.
                    long tmpTick = System.Convert.ToInt64(value);
                    if (tmpTick < 0)
                        tmpTick = 0;
                    var ret = new DateTime(tmpTick);
                    return ret;
                }
            }
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Unable to convert object {0} to an object of type {1}.", value, targetType));
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
            {
                if (targetType == typeof(double))
                {
                    // The tick count is returned as a double, so it round-trips with Convert
                    // above.
                    return (double)((DateTime)value).Ticks;
                }
            }
            throw new NotSupportedException();
        }

        #endregion
    }

    public class TickToDateLabelProvider : NumericLabelProviderBase
    {
        private static TickToDateConverter tickToDateConverter;
        public System.DateTime TimeStart { get; set; }
        public System.DateTime TimeNow { get; set; }
        static TickToDateLabelProvider()
        {
            tickToDateConverter = new TickToDateConverter();
        }
        public override System.Windows.UIElement[] CreateLabels(ITicksInfo<double> ticksInfo)
        {
            bool mday = false;
            // An empty Ticks array makes Ticks[0] throw here. The exception is logged, mday stays
            // false, and the loop below returns an empty array.
            try
            {
                double paintPos = ticksInfo.Ticks[0];
                DateTime firstTime = tickToDateConverter.Convert(paintPos);
                // Year 1 marks the default DateTime, so TimeStart is taken from the first tick
                // only once and kept on later redraws.
                if (this.TimeStart.Year == 1)
                    this.TimeStart = firstTime;
                paintPos = ticksInfo.Ticks[ticksInfo.Ticks.Length - 1];
                this.TimeNow = tickToDateConverter.Convert(paintPos);
                // Days counts whole days only. A start of 10:00 with a last tick at 09:59 the next
                // day gives 0 and keeps HH:mm:ss. A last tick at 10:05 gives 1 and switches to
                // MM-dd HH:mm.
                if ((this.TimeNow - this.TimeStart).Days > 0)
                    mday = true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            TextBlock[] items = new TextBlock[ticksInfo.Ticks.Length];
            for (int i = 0; i < ticksInfo.Ticks.Length; i++)
            {
                double paintPos = ticksInfo.Ticks[i];
                DateTime paintTime = tickToDateConverter.Convert(paintPos);
                items[i] = new TextBlock();
                if (mday)
                    items[i].Text = paintTime.ToString("MM-dd HH:mm");
                else
                    items[i].Text = paintTime.ToString("HH:mm:ss");
            }
            return items;
        }
    }



    public class TickToTimeSpanLabelProvider : NumericLabelProviderBase
    {
        static TickToTimeSpanLabelProvider()
        {
        }
        public override System.Windows.UIElement[] CreateLabels(ITicksInfo<double> ticksInfo)
        {
            TextBlock[] items = new TextBlock[ticksInfo.Ticks.Length];
            for (int i = 0; i < ticksInfo.Ticks.Length; i++)
            {
                double paintPos = ticksInfo.Ticks[i];
                // The cast truncates the tick value. For 1.5 days of ticks, Days is 1, and the
                // label becomes "01.12:00:00".
                TimeSpan paintTime = new TimeSpan((long)paintPos);
                items[i] = new TextBlock();
                if (paintTime.Days > 0)
                    items[i].Text = paintTime.ToString("dd\\.hh\\:mm\\:ss");
                else
                    items[i].Text = paintTime.ToString("hh\\:mm\\:ss");
            }

            return items;
        }
    }
}
