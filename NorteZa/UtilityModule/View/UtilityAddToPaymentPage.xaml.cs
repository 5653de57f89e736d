/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML, with an overridable appearing
 * handler and a search bar focus handler.
 */
using System;
using NorteZa.UtilityModule.ViewModel;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.View
{
    public partial class UtilityAddToPaymentPage : ContentPage
    {
        public UtilityAddToPaymentPage()
        {
            // Builds the controls declared in the XAML, so it must run before any named element is
            // touched.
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
