/*
 * Builds the holiday popup in code and gives all of its behaviour to a
 * HolidayNotSellingItemsViewModel. That view model is created with the three lists and the
 * callback and set as the BindingContext. The page lists only the items, one label per item
 * showing its ConcatString, inside a scroll view so a long list still fits. The errors and
 * promotions are not shown here; they are only handed to the view model, and the two buttons reach
 * its commands by name.
 */
using System;
using System.Collections.Generic;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.PartialViews.Popups.ChangeOrderPopups;
using NorteZa.ShopingCart.Model;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.HolidayItemPopups
{
    /// <summary>
    /// Lists the items that are not sold on the coming holiday; Confirm and Cancel are handled by
    /// HolidayNotSellingItemsViewModel (Confirm hands the lists back through the callback).
    /// </summary>
    public class HolidayNotSellingItems : PopupPage
    {
        public HolidayNotSellingItems(List<OutletChangeItemModel> items, List<ErrorItems> errors, List<PromotionModel> promotions,
            Action<List<OutletChangeItemModel>, List<ErrorItems>, List<PromotionModel>> callback)
        {
            // The page itself keeps no state; every list and the callback live on this view model,
            // which the Confirm command uses.
            BindingContext = new HolidayNotSellingItemsViewModel(items, errors, promotions, callback);

            var title = new Label { Text = "Not sold on the holiday", FontSize = 18, FontAttributes = FontAttributes.Bold };
            var list = new StackLayout();
            // Binds to the same list object that was passed in, creating one label per item.
            BindableLayout.SetItemsSource(list, items);
            BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, nameof(OutletChangeItemModel.ConcatString));
                return label;
            }));
            var confirm = new Button { Text = "Confirm", BackgroundColor = Color.FromHex("#60BA46"), TextColor = Color.White };
            // The binding is resolved by the command's name against the BindingContext, so
            // renaming the view model's command leaves this button without a command.
            confirm.SetBinding(Button.CommandProperty, nameof(HolidayNotSellingItemsViewModel.ICheckConfirmCommand));
            var cancel = new Button { Text = "Cancel" };
            cancel.SetBinding(Button.CommandProperty, nameof(HolidayNotSellingItemsViewModel.ICheckCancelCommand));
            Content = new Frame
            {
                Margin = new Thickness(30, 100),
                BackgroundColor = Color.White,
                Content = new StackLayout { Spacing = 10, Children = { title, new ScrollView { Content = list }, confirm, cancel } }
            };
        }
    }
}
