/*
 * Shows a popup page whose XAML binds to a view model built from the caller's callback and flag.
 */
using NorteZa.Controls;
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.PremiumCustomerPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PremiumCustomerAdditionalItems : PopupPage
    {

        public PremiumCustomerAdditionalItems(System.Action<string, bool> SuccessCallback, bool _isNexus)
        {
            InitializeComponent();
            // The callback and flag pass unchanged to the view model, which becomes the binding
            // source for the page's XAML elements.
            BindingContext = new PremiumCustomerAdditionalItemsViewModel(SuccessCallback, _isNexus);
        }

    }
}
