/*
 * Shows a popup page whose XAML bindings read from a view model built around the caller's
 * callback.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRedemption
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRedemptionInfo : PopupPage
    {
        public NexusRedemptionInfo(Action successCalback)
        {
            InitializeComponent();
            // The callback goes straight to the view model, and this page never calls it itself.
            BindingContext = new NexusRedemptionInfoViewModel(successCalback);
        }
    }
}
