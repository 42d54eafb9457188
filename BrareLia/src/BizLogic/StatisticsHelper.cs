/*
 * Computes summary statistics over lists of ADT760ChannelDataRow records, reading each row's
 * ChannelValue and, for the extremes, its CollectTime. Each method scans the list on its own:
 * GetPTP combines GetMaxValue and GetMinValue, while GetAvg and GetCalculateStandardDeviation
 * first copy the values out through GetListValue. Every method except GetPTP catches any
 * exception, logs it through LogWrapper.Exception and returns 0, an empty string or a partial list
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ADT760ChannelDataRow = BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataRow;

namespace BrareLia.BizLogic
{
    public class StatisticsHelper
    {
        /// <summary>
        /// 获取最大值。
        /// </summary>
        public static double GetMaxValue(List<ADT760ChannelDataRow> rows)
        {
            try
            {
                // Seeding with double.MinValue means an empty list returns double.MinValue rather
                // than 0; a null list throws inside the try and yields 0.
                double max = double.MinValue;
                for (int i = 0; i < rows.Count; i++)
                {
                    // Strict greater-than keeps the first row among several that share the
                    // maximum.
                    if (rows[i].ChannelValue > max)
                    {
                        max = rows[i].ChannelValue;
                    }
                }
                return max;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return 0;
            }
        }

        /// <summary>
        /// 获取最大值的发生时间。
        /// </summary>
        public static string GetMaxValueTime(List<ADT760ChannelDataRow> rows)
        {
            try
            {
                double max = double.MinValue;
                // With no rows the loop never runs, so DateTime.MinValue is formatted and
                // returned; ToString uses the current culture's date format.
                DateTime maxTime = DateTime.MinValue;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i].ChannelValue > max)
                    {
                        max = rows[i].ChannelValue;
                        maxTime = rows[i].CollectTime;
                    }
                }
                return maxTime.ToString();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return string.Empty;
            }

        }

        /// <summary>
        /// 获取最小值。
        /// </summary>
        public static double GetMinValue(List<ADT760ChannelDataRow> rows)
        {
            try
            {
                // An empty list returns double.MaxValue, mirroring the seed in GetMaxValue.
                double min = double.MaxValue;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i].ChannelValue < min)
                    {
                        min = rows[i].ChannelValue;
                    }
                }
                return min;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return 0;
            }
        }

        /// <summary>
        /// 获取最小值的发生时间。
        /// </summary>
        public static string GetMinValueTime(List<ADT760ChannelDataRow> rows)
        {
            try
            {
                double min = double.MaxValue;
                DateTime minTime = DateTime.MinValue;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i].ChannelValue < min)
                    {
                        min = rows[i].ChannelValue;
                        minTime = rows[i].CollectTime;
                    }
                }
                return minTime.ToString();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取峰峰值。
        /// </summary>
        public static double GetPTP(List<ADT760ChannelDataRow> rows)
        {
            // Errors are handled inside both calls, and the list is scanned twice; values 5.2 and
            // 1.7 give 3.5. An empty list gives double.MinValue minus double.MaxValue, which
            // overflows to negative infinity.
            double max = StatisticsHelper.GetMaxValue(rows);
            double min = StatisticsHelper.GetMinValue(rows);
            return max - min;
        }

        /// <summary>
        /// 获取列表的平均值。
        /// </summary>
        public static double GetAvg(List<ADT760ChannelDataRow> replaceListViewItems)
        {
            try
            {
                List<double> list = GetListValue(replaceListViewItems);
                // An empty list divides 0 by 0, giving NaN without an exception, so NaN is
                // returned; values 1, 2, 2 give 1.66667.
                return Math.Round(list.Sum() / (double)list.Count(), 5);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return 0;
            }
        }

        /// <summary>
        /// 计算标准方差
        /// </summary>
        public static double GetCalculateStandardDeviation(List<ADT760ChannelDataRow> replaceListViewItems)
        {
            try
            {
                List<double> list = GetListValue(replaceListViewItems);

                // Unlike GetAvg, this mean is not rounded before the deviations are taken.
                double avg = list.Sum() / list.Count;  //平均值
                double sum = list.Sum(d => Math.Pow(d - avg, 2)); //偏差平方和
                // Dividing by Count gives the population variance, not the sample one: for 2, 4,
                // 4, 4, 5, 5, 7, 9 the mean is 5, squared deviations sum to 32, variance is 4 and
                // the result is 2.
                double sum1 = sum / list.Count;  //方差
                double result = Math.Round(Math.Sqrt(sum1), 5);  //标准差
                return result;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return 0;
            }
        }

        /// <summary>
        /// 获取通道值列表。
        /// </summary>
        public static List<double> GetListValue(List<ADT760ChannelDataRow> rows)
        {
            // Created before the try so the catch can return it; a null input makes rows.Count
            // throw, and the empty list comes back, which the callers then turn into NaN.
            List<double> list = new List<double>();
            try
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    list.Add(rows[i].ChannelValue);
                }
                return list;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return list;
            }
        }
    }
}
