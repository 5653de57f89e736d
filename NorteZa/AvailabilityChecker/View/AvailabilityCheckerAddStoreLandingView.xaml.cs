/*
 * Code-behind for a compiled XAML page that builds its layout on construction and reports any
 * build error to App Center rather than throwing.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityCheckerAddStoreLandingView : ContentPage
    {
        public AvailabilityCheckerAddStoreLandingView()
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception ex)
            {
                // The error is only reported, so the page still gets created even if its content
                // failed to load.
                Crashes.TrackError(ex);
            }
        }
    }
}
