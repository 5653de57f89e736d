/*
 * Builds a popup page and binds it to a new view model constructed from the caller's callback and
 * notification data.
 */
using NorteZa.HomeModule.HomePage.Model;
using Rg.Plugins.Popup.Pages;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.NotificationPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationActionPopup : PopupPage
    {
        public NotificationActionPopup(Action<string, NotificationDataResult> SuccessCallback, NotificationDataResult obj)
        {
            InitializeComponent();
            // Each popup instance gets its own view model, so its callback and notification are
            // not shared with other popups.
            BindingContext = new NotificationActionViewModel(SuccessCallback, obj);

        }
    }
}
