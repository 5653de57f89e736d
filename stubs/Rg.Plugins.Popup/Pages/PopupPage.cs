// Stand-in for Rg.Plugins.Popup: PopupPage, a ContentPage shown above the page stack by
// PopupNavigation. Nothing is drawn; the settings are kept and the stack calls the hooks.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage),
                defaultValueCreator: bindable => new ScaleAnimation());

        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        /// <summary>True while PopupNavigation has made Application.Current this page's parent.</summary>
        internal bool ParentSetByStack { get; set; }

        /// <summary>
        /// Stands for a tap on the shim around the content: when CloseWhenBackgroundIsClicked is set
        /// and the page is on the popup stack, it is removed. Returns whether the page was closed.
        /// </summary>
        public async Task<bool> SendBackgroundClickAsync()
        {
            if (!CloseWhenBackgroundIsClicked || !PopupNavigation.Instance.PopupStack.Contains(this))
            {
                return false;
            }
            await PopupNavigation.Instance.RemovePageAsync(this);
            return true;
        }

        /// <summary>Runs after the page has appeared and its appearing animation has ended.</summary>
        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        internal Task SendAppearingAnimationEndAsync()
        {
            return OnAppearingAnimationEndAsync();
        }
    }
}
