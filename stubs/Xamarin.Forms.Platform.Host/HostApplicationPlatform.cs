// Stand-in for the Android Platform object that LoadApplication creates: it owns the modal stack
// (as the application's INavigation) and sends Appearing/Disappearing to the pages that are on screen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostApplicationPlatform : INavigation
    {
        readonly Application _app;
        readonly List<Page> _modals = new List<Page>();
        List<Page> _shown = new List<Page>();
        bool _refreshing;
        bool _dirty;

        public HostApplicationPlatform(Application app)
        {
            _app = app;
            app.PropertyChanged += OnApplicationPropertyChanged;
        }

        public IReadOnlyList<Page> ModalStack => _modals.ToArray();

        public IReadOnlyList<Page> NavigationStack => new Page[0];

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                // A new main page replaces everything on screen, modal pages included.
                _modals.Clear();
                Refresh();
            }
        }

        void OnContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" || e.PropertyName == nameof(FlyoutPage.Detail))
            {
                Refresh();
            }
        }

        /// <summary>The pages on screen, outermost first: the top modal (or main page) and its current children.</summary>
        List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            Page page = _modals.Count > 0 ? _modals[_modals.Count - 1] : _app.MainPage;
            while (page != null && !pages.Contains(page))
            {
                pages.Add(page);
                if (page is IPageContainer<Page> container)
                {
                    page = container.CurrentPage;
                }
                else if (page is FlyoutPage flyout)
                {
                    page = flyout.Detail;
                }
                else
                {
                    page = null;
                }
            }
            return pages;
        }

        /// <summary>Sends Disappearing to pages that left the screen (innermost first), then Appearing to new ones.</summary>
        public void Refresh()
        {
            if (_refreshing)
            {
                _dirty = true;
                return;
            }
            _refreshing = true;
            try
            {
                do
                {
                    _dirty = false;
                    List<Page> old = _shown;
                    List<Page> now = VisiblePages();
                    _shown = now;
                    foreach (Page page in old.Where(p => !now.Contains(p)).Reverse())
                    {
                        page.PropertyChanged -= OnContainerPropertyChanged;
                        page.SendDisappearing();
                    }
                    foreach (Page page in now.Where(p => !old.Contains(p)))
                    {
                        page.PropertyChanged += OnContainerPropertyChanged;
                        // As a renderer would: lets queued DisplayAlert/ActionSheet/Prompt calls go out.
                        ((IVisualElementController)page).IsPlatformEnabled = true;
                        page.SendAppearing();
                    }
                }
                while (_dirty);
            }
            finally
            {
                _refreshing = false;
            }
        }

        public Task PushModalAsync(Page modal)
        {
            return PushModalAsync(modal, true);
        }

        public Task PushModalAsync(Page modal, bool animated)
        {
            if (modal == null)
            {
                throw new ArgumentNullException(nameof(modal));
            }
            _modals.Add(modal);
            Refresh();
            // The animated flag is ignored and the returned task has already completed, since
            // nothing is drawn; on Android a modal push can animate, and its task waits for that.
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            if (_modals.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            }
            Page modal = _modals[_modals.Count - 1];
            _modals.RemoveAt(_modals.Count - 1);
            Refresh();
            // As with the push, the pop takes effect at once whatever animated says, and the task
            // already holds the removed page.
            return Task.FromResult(modal);
        }

        // Like Android: page-stack navigation needs a NavigationPage.
        static InvalidOperationException NeedsNavigationPage(string member)
        {
            return new InvalidOperationException(member + " is not supported globally on Android, please use a NavigationPage.");
        }

        public void InsertPageBefore(Page page, Page before) => throw NeedsNavigationPage(nameof(InsertPageBefore));

        public Task<Page> PopAsync() => throw NeedsNavigationPage(nameof(PopAsync));

        public Task<Page> PopAsync(bool animated) => throw NeedsNavigationPage(nameof(PopAsync));

        public Task PopToRootAsync() => throw NeedsNavigationPage(nameof(PopToRootAsync));

        public Task PopToRootAsync(bool animated) => throw NeedsNavigationPage(nameof(PopToRootAsync));

        public Task PushAsync(Page page) => throw NeedsNavigationPage(nameof(PushAsync));

        public Task PushAsync(Page page, bool animated) => throw NeedsNavigationPage(nameof(PushAsync));

        public void RemovePage(Page page) => throw NeedsNavigationPage(nameof(RemovePage));
    }
}
