/*
 * Shows a XAML-built popup page bound to a view model that receives the caller's boolean callback.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.FulfillmentPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FulfillmentBanner : PopupPage
    {
        public FulfillmentBanner(Action<bool> _successCallback)
        {
            InitializeComponent();
            // The page never invokes the callback itself; it only passes it on.
            BindingContext = new FulfillmentBannerViewModel(_successCallback);
        }
    }
}
