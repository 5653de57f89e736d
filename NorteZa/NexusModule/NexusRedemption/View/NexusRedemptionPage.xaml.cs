/*
 * Builds a page from compiled XAML, reporting load failures to App Center rather than throwing,
 * and clears any entry wired to its focus handler once focused.
 */
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRedemption.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRedemptionPage : ContentPage
    {
        public NexusRedemptionPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The page is still constructed, possibly without its XAML content.
                Crashes.TrackError(ex);
            }

        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            // The cast throws if the handler is attached to a non-Entry sender.
            var e1 = (Entry)sender;
            e1.Text = string.Empty;
        }
    }
}
