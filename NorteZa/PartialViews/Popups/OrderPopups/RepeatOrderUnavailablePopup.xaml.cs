/*
 * Shows a popup whose bindings come from a view model built from the caller's repeat-order items,
 * cart-update callback, warning message and title.
 */
using NorteZa.Order.Model;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RepeatOrderUnavailablePopup : PopupPage
    {

        public RepeatOrderUnavailablePopup(ObservableCollection<RepeatOrderItem> repeatOrder, Action updateCartCallback, string warningMessage, string title)
        {
            InitializeComponent();
            // The arguments pass straight to the view model; the page keeps no copy and never
            // invokes the callback itself.
            BindingContext = new RepeatOrderUnavailableViewModel(repeatOrder, updateCartCallback, warningMessage, title);
        }
    }
}
