/*
 * Code-behind for the home page's tab view: the constructor sets up list templates, services and
 * carousel height, then hooks Appearing. Appearing, search focus and back presses go to the
 * HomaMaincategoryViewModel in BindingContext. Guests are kept off the Notifications tab, and the
 * code boxes move focus forward as each is filled.
 */
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Services.AuthService;
using NorteZa.Services.GuestUserPopupService;
using NorteZa.Utills.DependencyInjection;
using System;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;

namespace NorteZa.HomeModule.HomePage.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage {
        protected readonly IAuthService AuthService;
        protected readonly IGuestUserPopupService GuestUserPopupService;

        public HomaMaincategoryPage() {
            try {
                InitializeComponent();
                // The item templates the other parts of this page build, placed in their lists.
                bannerCarousel.ItemTemplate = CreateDiscountedCarouselItemTemplate();
                utilityRepeater.ItemTemplate = CreateUtilityItemTemplate();
                categoriesListView.FlowColumnTemplate = CategoryItemTemplate;
                stackView.FlowColumnTemplate = NotificationItemTemplate;
                ordersListView.ItemTemplate = new DataTemplate(() => new OrderListItemTemplate().LoadDataTemplate());

                AuthService = Locator.Instance.Resolve<IAuthService>();
                GuestUserPopupService = Locator.Instance.Resolve<IGuestUserPopupService>();
                // Sets the shared resource to the display width in pixels divided by 4.5: a screen
                // 1080 pixels wide gives 1080 / 4.5 = 240.
                Resources["carouselViewHeight"] = (DeviceDisplay.MainDisplayInfo.Width) / 4.5;
                Appearing += CurrentPageOnAppearing;
            } catch (Exception ex) {
                // Any failure while the page is built is reported to App Center and swallowed, so
                // the page still opens.
                Crashes.TrackError(ex);
            }
        }

        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs) {
            (BindingContext as HomaMaincategoryViewModel).AppearingCurrentPage(eventArgs);
        }

        private void SearchBar_Focused(object sender, FocusEventArgs e) {
            (BindingContext as HomaMaincategoryViewModel).NavigateToItemSearchPage();
        }

        private void tgrCategoryBackButton_Tapped(object sender, System.EventArgs e) {
            // Steps back one tab, so from tab 2 it selects tab 1.
            mainTabViewOfPage.SelectedIndex--;
        }

        protected override bool OnBackButtonPressed() {
            var vm = (HomaMaincategoryViewModel)BindingContext;
            Device.BeginInvokeOnMainThread(async () => {
                await vm.BackClicked();
            });
            // Returning true stops the platform's default back handling, and the view model's
            // BackClicked decides what happens instead, run on the main thread.
            return true;
        }

        private void mainTabViewOfPage_TabItemTapped(object sender, TabItemTappedEventArgs e) {
            // The tapped tab's title is compared with the enum member's name, so the tab title
            // must match that name exactly.
            if (e.TabItem.Title == HomeCategoryTabSwitcher.Notifications.ToString() && AuthService.IsGuest()) {
                Device.BeginInvokeOnMainThread(async () => {
                    await GuestUserPopupService.GuestuserPopup();
                });
                // Cancelling the tap keeps the current tab selected while the guest sees the
                // popup.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Each code box moves focus to the next box as soon as it holds one character.
        /// </summary>
        private void OTPfirst_TextChnaged(object sender, TextChangedEventArgs e) {
            if (EntryDtlOne.Text.Length == 1) {
                EntryDtlTwo.Focus();
            }
        }

        private void OTPtwo_TextChnaged(object sender, TextChangedEventArgs e) {
            if (EntryDtlTwo.Text.Length == 1) {
                EntryDtlThree.Focus();
            }
        }

        private void OTPthree_TextChnaged(object sender, TextChangedEventArgs e) {
            if (EntryDtlThree.Text.Length == 1) {
                EntryDtlOFour.Focus();
            }
        }
    }
}
