/*
 * Forwards each appearance of this page to its view model's AppearingCurrentPage handler.
 */
using System;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Views.ProgressIndicatorPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressIndicatorPage : ContentPage
    {
        public ProgressIndicatorPage()
        {
            InitializeComponent();
            // Subscribed once in the constructor, so the handler runs every time the page appears.
            Appearing += CurrentPageOnAppearing;
        }

        /// <summary>
        /// Precondition: BindingContext must be a ProgressIndicatorPageViewModel by the time the
        /// page appears, or the call throws.
        /// </summary>
        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs)
        {
            (BindingContext as ProgressIndicatorPageViewModel).AppearingCurrentPage(eventArgs);
        }
    }
}
