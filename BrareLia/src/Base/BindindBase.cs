using System;
using System.ComponentModel;

namespace BrareLia.Base
{
    /// <summary>
    /// Base of the bindable settings and gauge objects. The event is not serialized with them.
    /// </summary>
    [Serializable]
    public class BindindBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void PropertyHasChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
