/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and reports load failures to App
 * Center instead of throwing.
 */
using NorteZa.Feedback.ViewModel;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Feedback.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class FeedbackView : ContentPage
    {
        public FeedbackView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the page is still created even if its
                // layout failed to load.
                Crashes.TrackError(ex);
            }
        }
    }
}
