/*
 * Backs a popup that shows outlet change items, error items and promotions passed in by the
 * caller, and lets the user confirm or cancel. The constructor stores the three lists and a
 * callback, wires the two commands, and sets IsShow from the item count. Confirm hands the same
 * three lists back through the callback and then closes the popup; cancel only closes it.
 * Exceptions on either path are passed to TrackError rather than thrown.
 */
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.PartialViews.Popups.ChangeOrderPopups;
using NorteZa.ShopingCart.Model;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.HolidayItemPopups
{
    public class HolidayNotSellingItemsViewModel : BaseViewModel
    {
        private List<OutletChangeItemModel> _outletChangeItem = new List<OutletChangeItemModel>();
        public List<OutletChangeItemModel> OutletChangeItem
        {
            get { return _outletChangeItem; }

            set
            {
                _outletChangeItem = value;
                OnPropertyChanged("OutletChangeItem");
            }
        }

        private List<ErrorItems> errors = new List<ErrorItems>();
        public List<ErrorItems> Errors
        {
            get { return errors; }

            set
            {
                errors = value;
                OnPropertyChanged("Errors");
            }
        }

        private List<PromotionModel> promotionsItem = new List<PromotionModel>();
        public List<PromotionModel> PromotionsItem
        {
            get { return promotionsItem; }

            set
            {
                promotionsItem = value;
                OnPropertyChanged("PromotionsItem");
            }
        }

        private bool isShow;
        public bool IsShow
        {
            get { return isShow; }

            set
            {
                isShow = value;
                OnPropertyChanged("IsShow");
            }
        }

        public ICommand ICheckConfirmCommand { get; set; }
        public ICommand ICheckCancelCommand { get; set; }

        /// <summary>
        /// The lists are stored as given, not copied; _outletChangeItem must not be null because
        /// its Count is read below.
        /// </summary>
        public HolidayNotSellingItemsViewModel(List<OutletChangeItemModel> _outletChangeItem, List<ErrorItems> _errorItems, List<PromotionModel> _promotionModels,
                        Action<List<OutletChangeItemModel>, List<ErrorItems>, List<PromotionModel>> callback)
        {
            OutletChangeItem = _outletChangeItem;
            Errors = _errorItems;
            PromotionsItem = _promotionModels;
            SuccessCallback = callback;

            ICheckConfirmCommand = new Command(ConfrimButtonClicked);
            ICheckCancelCommand = new Command(CancelButtonClicked);

            // IsShow is true only for two or more items, so a single item or an empty list gives
            // false.
            if (_outletChangeItem.Count > 1)
            {
                IsShow = true;
            }
            else
            {
                IsShow = false;
            }
        }

        /// <summary>
        /// A public field rather than a property, so replacing it raises no change notification; if
        /// it is null, confirm just closes the popup.
        /// </summary>
        public Action<List<OutletChangeItemModel>, List<ErrorItems>, List<PromotionModel>> SuccessCallback;

        /// <summary>
        /// Declared async void because it is the Command action and nothing awaits it, so
        /// exceptions must be caught here.
        /// </summary>
        private async void ConfrimButtonClicked()
        {
            try
            {
                // The callback runs before PopAsync, so it sees the lists while the popup is still
                // open; if it throws, the popup stays open and the exception is tracked.
                SuccessCallback?.Invoke(OutletChangeItem, Errors, PromotionsItem);
                await PopupNavigation.Instance.PopAsync(true);

            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
        }

        private async void CancelButtonClicked()
        {
            try
            {
                // Closes the topmost popup with animation without invoking the callback, so the
                // caller gets no result on cancel.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
        }
    }
}
