/*
 * Code-behind for a profile page where focusing a text entry hands focus to a date picker, and
 * each picked date is stored and written back into that entry.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Profile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUpdatePage : ContentPage
    {
        public DateTime? SelectedDate = null;

        public string Format { get; set; }

        public ProfileUpdatePage()
        {
            InitializeComponent();
        }


        private void Text_OnFocused(object sender, FocusEventArgs e)
        {
            TextEntry.Unfocus();
            // Focusing the picker is queued to a later main-thread pass so the entry's unfocus
            // completes first.
            Device.BeginInvokeOnMainThread(() =>
            {
                Date.Focus();
            });
        }

        private void Date_OnDateSelected(object sender, DateChangedEventArgs e)
        {
            SelectedDate = e.NewDate;
            // With no Format set, the text is invariant year-month-day; otherwise Format applies
            // under the current culture.
            TextEntry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : e.NewDate.ToString(Format);
        }
    }
}
