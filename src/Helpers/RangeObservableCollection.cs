using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZendaDex.Core.Helpers
{
    /// <summary>
    /// An ObservableCollection that can take many items and announce them once, so a bound list
    /// redraws a single time instead of once per item.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        #region Constructors

        public RangeObservableCollection()
        {
        }

        public RangeObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the item without raising any change event; call SendNotifications when done.
        /// </summary>
        public void AddNoNotify(T item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// Tells listeners the whole list changed (a Reset), after AddNoNotify calls.
        /// </summary>
        public void SendNotifications()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Adds every item and raises one Reset. A null list adds nothing and raises nothing.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                Items.Add(item);
            }

            SendNotifications();
        }

        #endregion
    }
}
