/*
 * Adds a batch of items with one Count, one indexer and one Reset notification, instead of one Add
 * event per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Torritix.Tuning.Common.Foundation.Collections
{
    /// <summary>
    /// An ObservableCollection that adds many items with one Reset notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> aItems)
        {
            // Throws if called from inside a CollectionChanged handler; Items.Add skips per-item
            // events, so listeners must reload on Reset even when nothing was added.
            CheckReentrancy();
            foreach (T item in aItems)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
