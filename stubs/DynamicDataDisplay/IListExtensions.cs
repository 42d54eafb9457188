// Stand-in for D3's Microsoft.Research.DynamicDataDisplay.IListExtensions (AddMany).
using System.Collections.Generic;

namespace Microsoft.Research.DynamicDataDisplay
{
    public static class IListExtensions
    {
        public static void AddMany<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.Add(item);
            }
        }

        public static void AddMany<T>(this IList<T> list, params T[] items)
        {
            AddMany(list, (IEnumerable<T>)items);
        }
    }
}
