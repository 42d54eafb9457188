// Stand-in for D3's Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<T>.
// Holds the chart points in an ObservableCollection; no WPF type is involved, so it loads and works under Mono.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public class ObservableDataSource<T>
    {
        private readonly ObservableCollection<T> collection;

        public ObservableDataSource()
        {
            collection = new ObservableCollection<T>();
        }

        public ObservableDataSource(IEnumerable<T> data)
        {
            collection = new ObservableCollection<T>(data);
        }

        public ObservableCollection<T> Collection
        {
            get { return collection; }
        }

        public void AppendMany(IEnumerable<T> data)
        {
            // A copy first, so a source's own Collection can be appended to itself.
            foreach (T item in new List<T>(data))
            {
                collection.Add(item);
            }
        }
    }
}
