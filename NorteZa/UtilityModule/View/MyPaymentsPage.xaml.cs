/*
 * Loads the page's XAML and, when the page disappears, runs its view model's back-navigation
 * command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorteZa.UtilityModule.ViewModel;

namespace NorteZa.UtilityModule.View
{
    public partial class MyPaymentsPage : ContentPage
    {
        public MyPaymentsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a MyPaymentsViewModel, since any other or null context makes the
        /// cast yield null and throw.
        /// </summary>
        protected override void OnDisappearing()
        {
            (BindingContext as MyPaymentsViewModel).NavigateBackCommand.Execute(null);
            base.OnDisappearing();
        }
    }
}
