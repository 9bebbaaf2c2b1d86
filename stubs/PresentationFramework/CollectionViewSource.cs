// Stand-in for WPF's System.Windows.Data.CollectionViewSource, which does not run under Mono.
// It holds only GetDefaultView and the view it returns: a filtered, sorted view over the source
// whose Filter, SortDescriptions and Refresh work. Current-item tracking and grouping are not kept.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        static readonly ConditionalWeakTable<object, ICollectionView> Views = new ConditionalWeakTable<object, ICollectionView>();

        /// <summary>
        /// One view per source, as WPF gives: a second call with the same source returns the same view.
        /// </summary>
        public static ICollectionView GetDefaultView(object source)
        {
            if (source == null)
                return null;
            return Views.GetValue(source, s => new ListCollectionView((IEnumerable)s));
        }
    }

    public class ListCollectionView : ICollectionView
    {
        readonly IEnumerable mSource;
        readonly SortDescriptionCollection mSortDescriptions = new SortDescriptionCollection();
        Predicate<object> mFilter;
        List<object> mView;

        public ListCollectionView(IEnumerable source)
        {
            mSource = source;
            if (source is INotifyCollectionChanged changing)
                changing.CollectionChanged += (s, e) => Refresh();
            ((INotifyCollectionChanged)mSortDescriptions).CollectionChanged += (s, e) => Refresh();
            Refresh();
        }

        public Predicate<object> Filter
        {
            get { return mFilter; }
            set { mFilter = value; Refresh(); }
        }

        public SortDescriptionCollection SortDescriptions => mSortDescriptions;

        /// <summary>
        /// Rebuilds the view: the source items that pass the filter, ordered by the sort descriptions.
        /// </summary>
        public void Refresh()
        {
            IEnumerable<object> items = mSource.Cast<object>().Where(i => mFilter == null || mFilter(i));
            IOrderedEnumerable<object> ordered = null;
            foreach (var sort in mSortDescriptions)
            {
                // The sort key is read by reflection from one property of each item's runtime
                // type. A dotted path or a missing property gives a null key here, whereas WPF
                // follows property paths.
                Func<object, object> key = i => i?.GetType().GetProperty(sort.PropertyName)?.GetValue(i);
                bool ascending = sort.Direction == ListSortDirection.Ascending;
                ordered = ordered == null
                    ? (ascending ? items.OrderBy(key, Comparer<object>.Default) : items.OrderByDescending(key, Comparer<object>.Default))
                    : (ascending ? ordered.ThenBy(key, Comparer<object>.Default) : ordered.ThenByDescending(key, Comparer<object>.Default));
            }
            mView = (ordered ?? items).ToList();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerator GetEnumerator() => mView.GetEnumerator();
        public bool Contains(object item) => mView.Contains(item);
        public bool IsEmpty => mView.Count == 0;
        public IEnumerable SourceCollection => mSource;
        public bool CanFilter => true;
        public bool CanSort => true;
        public bool CanGroup => false;
        public CultureInfo Culture { get; set; }
        public ObservableCollection<GroupDescription> GroupDescriptions => null;
        public ReadOnlyObservableCollection<object> Groups => null;
        public object CurrentItem => null;
        public int CurrentPosition => -1;
        public bool IsCurrentAfterLast => false;
        public bool IsCurrentBeforeFirst => true;
        /// <summary>
        /// This stub throws; in WPF it returns an object that holds off refreshes until it is
        /// disposed.
        /// </summary>
        public IDisposable DeferRefresh() => throw new NotSupportedException();
        public bool MoveCurrentTo(object item) => false;
        public bool MoveCurrentToFirst() => false;
        public bool MoveCurrentToLast() => false;
        public bool MoveCurrentToNext() => false;
        public bool MoveCurrentToPosition(int position) => false;
        public bool MoveCurrentToPrevious() => false;

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler CurrentChanged { add { } remove { } }
        public event CurrentChangingEventHandler CurrentChanging { add { } remove { } }
    }
}
