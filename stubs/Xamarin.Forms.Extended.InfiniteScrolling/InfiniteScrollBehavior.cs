// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling: on a ListView, when the last item appears
// and the ItemsSource is an IInfiniteScrollLoader that can load more, loads the next page. While
// IsLoadingMore is true (the app binds it to its view model's IsBusy) no load starts.
using System;
using System.Collections;

namespace Xamarin.Forms.Extended
{
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false);

        private ListView associatedObject;
        private bool loading;

        public bool IsLoadingMore
        {
            get => (bool)GetValue(IsLoadingMoreProperty);
            set => SetValue(IsLoadingMoreProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // Behaviors do not inherit the list's BindingContext, so bindings on IsLoadingMore
            // follow the list's context by hand.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemAppearing -= OnItemAppearing;
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            associatedObject = null;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject?.BindingContext;
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (loading || IsLoadingMore || !(associatedObject?.ItemsSource is IInfiniteScrollLoader loader) || !IsLastItem(associatedObject.ItemsSource, e.Item))
            {
                return;
            }
            if (loader.IsLoadingMore || !loader.CanLoadMore)
            {
                return;
            }
            loading = true;
            try
            {
                await loader.LoadMoreAsync();
            }
            catch (Exception ex)
            {
                // Raised from an event handler, so the failure is reported here instead of lost.
                Console.Error.WriteLine($"[infinite-scroll] loading more failed: {ex}");
            }
            finally
            {
                loading = false;
            }
        }

        private static bool IsLastItem(IEnumerable items, object item)
        {
            if (items is IList list)
            {
                return list.Count > 0 && Equals(list[list.Count - 1], item);
            }
            object last = null;
            foreach (object current in items)
            {
                last = current;
            }
            return last != null && Equals(last, item);
        }
    }
}
