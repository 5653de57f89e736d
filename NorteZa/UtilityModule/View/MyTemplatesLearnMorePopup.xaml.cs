/*
 * Handles the popup's two buttons: one only closes the popup, and the other closes it, returns the
 * page stack to the home category page and then opens the utility payments screen.
 */
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Services.NavigationServices;
using NorteZa.UtilityModule.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace NorteZa.UtilityModule.View
{
    /// <summary>
    /// MyTemplatesLearnMorePopup.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTemplatesLearnMorePopup 
    {
        /// <summary>
        /// Set by the constructor and used only by the utility button handler for the stack check
        /// and navigation.
        /// </summary>
        INavigationService NavigationService;
        /// <summary>
        /// MyTemplatesLearnMorePopup.
        /// </summary>
        public MyTemplatesLearnMorePopup(INavigationService navigationService)
        {
            InitializeComponent();
            NavigationService = navigationService;
        }
        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops the top popup with animation and leaves the page stack as it is.
            await PopupNavigation.Instance.PopAsync(true);
        }
        async void UtilityButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
                // Both branches run the same two steps, so the result of this stack check does not
                // change what happens.
                if (await NavigationService.IsPageAvailableInStack(typeof(UtilityPaymentsPage)))
                {
                    // Popping back to the home category page first puts utility payments directly
                    // above it rather than on a deeper stack.
                    await NavigationService.PopToPage(typeof(HomaMaincategoryPage));
                    await NavigationService.NavigateToAsync<UtilityPaymentsViewModel>();
                }
                else
                {
                    await NavigationService.PopToPage(typeof(HomaMaincategoryPage));
                    await NavigationService.NavigateToAsync<UtilityPaymentsViewModel>();
                }
            }
            catch (Exception )
            {

            }
        }
    }
}
