using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ToolControlSystem
{
    /// <summary>
    /// An observable collection whose bulk changes raise one Reset notification instead of one per item.
    /// </summary>
    public class ObservableCollectionRange<T> : ObservableCollection<T>
    {
        public ObservableCollectionRange()
        {
        }

        public ObservableCollectionRange(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// With a comparer the items are taken in its order; with null, as given.
        /// </summary>
        public ObservableCollectionRange(IEnumerable<T> items, IComparer<T> sortComparer)
            : base(sortComparer == null ? items : items.OrderBy(x => x, sortComparer))
        {
        }

        public void AddRange(IEnumerable<T> items, bool suppressNotification = false)
        {
            ModifyCollection(list =>
            {
                foreach (var item in items.ToList())
                    list.Add(item);
            }, suppressNotification);
        }

        /// <summary>
        /// Runs the change on the underlying list, then raises one Reset unless suppressed.
        /// </summary>
        public void ModifyCollection(Action<IList<T>> modify, bool suppressNotification = false)
        {
            CheckReentrancy();
            modify(Items);
            if (!suppressNotification)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
