/*
 * A popup lets the user pick a start and end date, each through a date picker fronted by a text
 * entry. Focusing an entry hands focus to its picker. Picking a date stores it, writes it into the
 * entry, and passes it to the view model in BindingContext tagged "FROM" or "TO".
 */
using System;
using System.Globalization; 
using Rg.Plugins.Popup.Pages; 
using Xamarin.Essentials;
using Xamarin.Forms; 
using Xamarin.Forms.Xaml;  

namespace NorteZa.PartialViews.Popups.DateRangePopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateRangePopupPage : PopupPage
    {
        /// <summary>
        /// Both stay null until their picker raises DateSelected.
        /// </summary>
        public DateTime? SelectedDateFrom;
        public DateTime? SelectedDateTo;
        public string Format { get; set; }

        public DateRangePopupPage()
        {
            InitializeComponent();
        }

        void Text_OnFocused(object sender, FocusEventArgs e)
        {
            TextEntry.Unfocus();

            // Picker focus is queued on the main thread rather than set inside the entry's own
            // focus event.
            Device.BeginInvokeOnMainThread(() => 
            {
                Date.Focus();
            });
        }

        void Text_OnFocused2(object sender, FocusEventArgs e)
        {
            TextEntryTo.Unfocus();

            Device.BeginInvokeOnMainThread(() =>
            {
                DateTo.Focus();
            });
        }

        void DateTo_DateSelected_1(object sender, DateChangedEventArgs e)
        {
            SelectedDateTo = e.NewDate;
            // An empty or null Format falls back to invariant yyyy-MM-dd, so output doesn't depend
            // on device culture.
            TextEntryTo.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : e.NewDate.ToString(Format);


            ((DateRangePopupPageViewModel)BindingContext).DateSelected(e.NewDate, "TO");
        }

        void Date_DateSelected_2(object sender, DateChangedEventArgs e)
        {
            SelectedDateFrom = e.NewDate;
            // Stops the end picker from offering days before the chosen start.
            DateTo.MinimumDate = e.NewDate;
            TextEntry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : e.NewDate.ToString(Format);

            ((DateRangePopupPageViewModel)BindingContext).DateSelected(e.NewDate, "FROM");
        }

      
    }

}
