/*
 * Backs a popup that lists repeat-order items that can't be added, with a title and warning text,
 * and lets the user confirm or cancel. The constructor sets every bound property and wires both
 * commands. Confirm closes the top popup and then runs the caller's cart-update action, while
 * cancel only closes it.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Order.Model;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    public class RepeatOrderUnavailableViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplied by the caller and run only after a confirmed close. If it is null, confirm just
        /// closes the popup.
        /// </summary>
        private Action UpdateCartCallback;

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _description
        {
            get;
            set;
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        private ObservableCollection<RepeatOrderItem> _unavailableList;

        public ObservableCollection<RepeatOrderItem> UnavailableList
        {
            get { return _unavailableList; }
            set
            {
                _unavailableList = value;
                OnPropertyChanged("UnavailableList");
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

        public ICommand ICommandConfirm { get; set; }
        public ICommand ICommandCancel { get; set; }

        public RepeatOrderUnavailableViewModel(ObservableCollection<RepeatOrderItem> repeatOrders, Action confirmUpdateCartCallback, string warningMessage, string title)
        {
            ICommandConfirm = new Command(PerformConfirmCommand);
            ICommandCancel = new Command(PerformCancelCommand);
            this.UnavailableList = repeatOrders;
            this.UpdateCartCallback = confirmUpdateCartCallback;
            this.Description = warningMessage;
            this.Title = title;
            // repeatOrders must not be null, because Count is read here. IsShow is true only for
            // two or more items: 1 item gives false, 3 items give true.
            if (repeatOrders.Count > 1)
            {
                IsShow = true;
            }
            else
            {
                IsShow = false;
            }
            LoadData();
        }

        public override async Task Initialize(object navigationData)
        {
        }

        private void LoadData()
        {


        }

        /// <summary>
        /// Closes the topmost popup without calling the cart-update action.
        /// </summary>
        private async void PerformCancelCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        private async void PerformConfirmCommand(object obj)
        {
            // The pop is awaited first, so the callback runs only after the popup is gone. If the
            // pop throws, the callback is skipped.
            await PopupNavigation.Instance.PopAsync(true);
            UpdateCartCallback?.Invoke();
        }
    }
}
