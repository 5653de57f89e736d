/*
 * Popup that asks for a date using a text entry and a date picker: focusing the entry hands focus
 * to the picker, and each picked date is kept in SelectedDate and echoed into the entry.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.LiquorPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiquorAgeVerification : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Null or empty means the fallback pattern, e.g. 5 March 1990 shows as 05-03-1990.
        /// </summary>
        public string Format { get; set; }
        public DateTime? SelectedDate;
        public LiquorAgeVerification(Action<bool, Services.NetworkServices.APIResponseModel.ReferenceDataResult> SuccessCallback, Services.NetworkServices.APIResponseModel.ReferenceDataResult obj)
        {
            InitializeComponent();
            BindingContext = new LiquorAgeVerificationViewModel(SuccessCallback, obj);
        }

        private void Text_OnFocused(object sender, FocusEventArgs e)
        {
            // The picker focus is queued on the main thread, so it runs after this unfocus
            // completes.
            TextEntry.Unfocus();
            Device.BeginInvokeOnMainThread(() =>
            {
                Date.Focus();
            });

        }

        private void Date_OnDateSelected(object sender, DateChangedEventArgs e)
        {
            SelectedDate = e.NewDate;
            // A custom Format is applied with the current culture.
            TextEntry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) : e.NewDate.ToString(Format);
        }
    }
}
