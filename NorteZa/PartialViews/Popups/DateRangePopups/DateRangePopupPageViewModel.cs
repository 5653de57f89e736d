/*
 * Backs a date-range popup. Initialize copies a start date, an end date and two callbacks out of
 * the navigation data. Both date setters re-check the order of the dates, so IsErrorMessageVisible
 * is true while the start is after the end. FilterCommand closes the popup and runs the filter
 * callback only while no error is shown. CancelCommand and DateSelected pass a date and a text tag
 * to the other callback, and until Initialize succeeds the callbacks are null and nothing is
 * invoked.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.DateRangePopups
{
    public class DateRangePopupPageViewModel : BaseViewModel
    {
        private Action<DateTime, string> DateSelectedCallback;
        private Action PerformFilterCallback;
        public DateTime FromDate
        {
            get => _fromDate;
            // The error flag is recomputed from the pair as it stands after each assignment. For
            // example, setting From to the 5th with To on the 3rd shows the error, and setting To
            // to the 7th clears it.
            set
            {
                _fromDate = value;
                if (value > ToDate)
                {
                    IsErrorMessageVisible = true;
                }
                else
                {
                    IsErrorMessageVisible = false;
                }
                OnPropertyChanged(nameof(FromDate));
            }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                _toDate = value;
                if (FromDate > value)
                {
                    IsErrorMessageVisible = true;
                }
                else
                {
                    IsErrorMessageVisible = false;
                }
                OnPropertyChanged(nameof(ToDate));
            }
        }

        public DateTime PropertyMaximumDate { get; set; } = DateTime.Now;

        private string fromEntryValues, toEntryValues;
        public string FromEntryValues
        {
            get => fromEntryValues;
            set
            {
                fromEntryValues = value;
                OnPropertyChanged(nameof(FromEntryValues));
            }
        }
        public string ToEntryValues
        {
            get => toEntryValues;
            set
            {
                toEntryValues = value;
                OnPropertyChanged(nameof(ToEntryValues));
            }
        }

        private bool isErrorMessageVisible;
        public bool IsErrorMessageVisible
        {
            get => isErrorMessageVisible;
            set
            {
                isErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsErrorMessageVisible));
            }
        }

        public string ErrorText { get; set; } = "Start date should be less than last day";

        public ICommand FilterCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        private DateTime _fromDate = DateTime.Now;
        private DateTime _toDate = DateTime.Now;

        public DateRangePopupPageViewModel()
        {
            // While the error is visible this command does nothing and the popup stays open.
            // Otherwise the popup is popped before the filter callback runs.
            FilterCommand = new Command(async () => {
                if (!IsErrorMessageVisible)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    PerformFilterCallback?.Invoke();
                }
            });
            CancelCommand = new Command(async () =>
            {
                await CancelPopupAndNavigateBack();
            });
        }

        public override Task Initialize(object navigationData)
        {
            try
            {
                // If navigationData is not a DateFilterNavigationData, the cast throws and the
                // exception is only logged. The dates then keep their defaults and both callbacks
                // stay unset.
                var dateNData = (DateFilterNavigationData)navigationData;
                // FromDate is assigned first, so its check compares against the previous ToDate.
                // The ToDate assignment on the next line then settles the flag for the actual
                // pair.
                FromDate = dateNData.FromDate;
                ToDate = dateNData.ToDate;

                // The invariant culture with this pattern gives a four-digit year, month and day
                // joined by hyphens, whatever the device culture is.
                FromEntryValues = FromDate.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture);
                ToEntryValues = ToDate.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture);
                DateSelectedCallback = dateNData.Callback;
                PerformFilterCallback = dateNData.FilterCallback;
            }
            catch (Exception exception)
            {
                TrackError(exception, null);
            }
            return Task.CompletedTask;
        }

        private async Task CancelPopupAndNavigateBack()
        {
            try
            {
                // A cancel is reported through the date callback as the current time with the tag
                // "CANCEL", and this happens before the popup closes.
                DateSelectedCallback?.Invoke(DateTime.Now, "CANCEL");
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception exception)
            {
                TrackError(exception, null);
            }
        }

        public void DateSelected(DateTime date, string filer)
        {
            try
            {
                // The date and tag are forwarded unchanged. Exceptions thrown by the callback are
                // logged here instead of reaching the caller.
                DateSelectedCallback?.Invoke(date, filer);
            }
            catch (Exception exception)
            {
                TrackError(exception, null);
            }
        }
    }
}
