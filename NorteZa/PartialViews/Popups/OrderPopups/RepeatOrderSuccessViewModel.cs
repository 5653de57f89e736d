/*
 * View model for the popup shown after a repeated order adds items to the cart. The constructor
 * picks the description and button text from the page name it is given, then binds two commands.
 * Both commands share one guard flag, so only one popup close runs at a time. One command just
 * closes the popup; the other closes it and then opens the shopping cart.
 */
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using NorteZa.Helpers.DIBaseViewModel;using NorteZa;namespace NorteZa.PartialViews.Popups.OrderPopups
{
    public class RepeatOrderSuccessViewModel:BaseViewModel
    {
        private string description;
        private string button;

        /// <summary>
        /// Plain auto-property with no change notification, so setting it after binding does not
        /// update the view.
        /// </summary>
        public string Title { get; set; } = "Success!";

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value; OnPropertyChanged("Description");
            }
        }
        public string Button
        {
            get
            {
                return button;
            }

            set
            {
                button = value; OnPropertyChanged("Button");
            }
        }

        /// <summary>
        /// Shared by both commands so a tap on either button is ignored while a pop is awaited;
        /// each command clears it in a finally block.
        /// </summary>
        private bool wasPressed;

        public ICommand ICommandGoTo { get; set; }
        public ICommand ICommandStayIn { get; set; }

        public RepeatOrderSuccessViewModel(string _page)
        {
            // Only the exact string "OrderPage" selects the Orders wording; any other value,
            // including null, gets the generic text.
            if(_page == "OrderPage")
            {
                Description = "Items successfully added to cart. Now you can proceed to Shopping Cart and continue shopping or stay in Orders page.";
                Button = "Stay In Orders Page";
            }
            else
            {
                Description = "Items successfully added to cart. Now you can proceed to Shopping Cart and continue shopping or stay in this page.";
                Button = "Stay In this Page";
            }
            ICommandGoTo = new Command(PerformGoToCommand);
            ICommandStayIn = new Command(PerformStayInCommand);
        }

        /// <summary>
        /// Repeated taps while the pop is still awaited return at once.
        /// </summary>
        private async void PerformStayInCommand(object obj)
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            finally
            {
                wasPressed = false;
            }
        }

        private async void PerformGoToCommand(object obj)
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
                // Runs only after the pop finishes; an exception from either step is swallowed,
                // and the flag is still cleared.
                await NavigationService.NavigateToAsync<ShopingCart.ViewModel.ShoppingCartViewModel>();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                wasPressed = false;
            }
           
        }
    }
}
