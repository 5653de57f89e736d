/*
 * A country picker popup built entirely in code, with no XAML. Each of the two public constructors
 * stands for one opening screen: it records that screen in Sender and binds the screen's
 * InitializCountryFromPopup as the selection callback. Both then call a shared private constructor
 * that lays out the countries as a list of image cells. Tapping a row first passes the country to
 * the callback and then pops the popup from the Rg.Plugins popup stack.
 */
using System;
using System.Collections.Generic;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.SignIn.ViewModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.CountryPickupPopups
{
    /// <summary>
    /// Phone country picker. It lists the countries it is given; tapping one hands it back to the
    /// screen that opened the popup (InitializCountryFromPopup) and closes the popup.
    /// </summary>
    public class CountrySelect : PopupPage
    {
        /// <summary>
        /// Bound once in the constructor to the opening view model's InitializCountryFromPopup
        /// method.
        /// </summary>
        private readonly Action<CountryFlagModel> onSelected;

        /// <summary>
        /// The screen that opened the picker.
        /// </summary>
        public CountrySelectViewModelEnum Sender { get; }

        public List<CountryFlagModel> Countries { get; }

        public CountrySelect(SignInPhonenumViewModel viewModel, List<CountryFlagModel> countries)
            : this(CountrySelectViewModelEnum.SignIn, viewModel.InitializCountryFromPopup, countries)
        {
        }

        public CountrySelect(SetupDeliveryInfoDetailRecipientPageViewModel viewModel, List<CountryFlagModel> countries)
            : this(CountrySelectViewModelEnum.SetupDeliveryInfoDetailRecipient, viewModel.InitializCountryFromPopup, countries)
        {
        }

        private CountrySelect(CountrySelectViewModelEnum sender, Action<CountryFlagModel> selected, List<CountryFlagModel> countries)
        {
            Sender = sender;
            onSelected = selected;
            // A null list is replaced by an empty one, so the ListView always gets a source.
            Countries = countries ?? new List<CountryFlagModel>();
            var list = new ListView
            {
                ItemsSource = Countries,
                ItemTemplate = new DataTemplate(() =>
                {
                    // ImageCell derives from TextCell, so the same cell shows the flag, the name
                    // as its text and the code as its detail line.
                    var cell = new ImageCell();
                    cell.SetBinding(ImageCell.ImageSourceProperty, nameof(CountryFlagModel.CountryImage));
                    cell.SetBinding(TextCell.TextProperty, nameof(CountryFlagModel.CountryName));
                    cell.SetBinding(TextCell.DetailProperty, nameof(CountryFlagModel.CountryCode));
                    return cell;
                })
            };
            // The callback runs before the pop, so the opening screen already has the country when
            // the popup closes. A tapped item that is not a CountryFlagModel reaches the callback
            // as null.
            list.ItemTapped += async (s, e) =>
            {
                SelectCountry(e.Item as CountryFlagModel);
                await PopupNavigation.Instance.PopAsync();
            };
            // Inset 30 on the left and right and 80 on the top and bottom, so the page behind
            // stays visible around the list.
            Content = new Frame
            {
                Margin = new Thickness(30, 80),
                BackgroundColor = Color.White,
                Content = list
            };
        }

        /// <summary>
        /// Passes the chosen country back to the opening screen.
        /// </summary>
        public void SelectCountry(CountryFlagModel country)
        {
            // Does nothing when no callback was bound.
            onSelected?.Invoke(country);
        }
    }
}
