/*
 * Loads the contact page's XAML layout and reports any load failure to App Center instead of
 * throwing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Menu.View
{
    public partial class ContactUsView : ContentPage
    {
        public ContactUsView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The page is still created, though its layout may be partly loaded or missing.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
