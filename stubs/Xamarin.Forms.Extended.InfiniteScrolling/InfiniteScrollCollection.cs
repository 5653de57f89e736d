// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling: an ObservableCollection that loads its next
// page through OnLoadMore (while OnCanLoadMore allows) and appends the items it returns.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        private bool isLoadingMore;

        public InfiniteScrollCollection()
        {
        }

        public InfiniteScrollCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>Returns the next page of items; null or empty adds nothing.</summary>
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        /// <summary>Whether there is more to load; when unset, there is as long as OnLoadMore is set.</summary>
        public Func<bool> OnCanLoadMore { get; set; }

        public bool IsLoadingMore
        {
            get => isLoadingMore;
            private set
            {
                if (isLoadingMore != value)
                {
                    isLoadingMore = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoadingMore)));
                }
            }
        }

        public bool CanLoadMore => OnLoadMore != null && (OnCanLoadMore?.Invoke() ?? true);

        /// <summary>Loads one page and appends it. A call made while a load runs does nothing.</summary>
        public async Task LoadMoreAsync()
        {
            if (IsLoadingMore || OnLoadMore == null)
            {
                return;
            }
            IsLoadingMore = true;
            try
            {
                AddRange(await OnLoadMore());
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        /// <summary>Appends the items in order.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
