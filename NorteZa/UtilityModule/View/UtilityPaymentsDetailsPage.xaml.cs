/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML, holding only its constructor and
 * empty handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UtilityPaymentsDetailsPage : ContentPage
    {
        public UtilityPaymentsDetailsPage()
        {
            // Builds the XAML-defined controls, so named elements are usable only after this call.
            InitializeComponent();
        }

        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs)
        {
        }

        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {

        }
    }
}
