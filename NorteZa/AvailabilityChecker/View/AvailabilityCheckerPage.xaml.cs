/*
 * A Xamarin.Forms page with the navigation bar hidden that, each time it appears, takes its
 * availability and grouped-substitute state from existing binding contexts, runs InitOntime, and
 * gives two list template selectors their default and promotion templates from page resources.
 * When it disappears, it collapses both states and resets the title. Taps on product rows go to
 * the view model's product-selected command. Taps on substitute rows toggle the substitutes group.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorteZa.AvailabilityChecker.ViewModel;
using NorteZa.AvailabilityChecker.Model;

namespace NorteZa.AvailabilityChecker.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityCheckerPage : ContentPage
    {
        /// <summary>
        /// Set in OnAppearing and read later by OnDisappearing and the substitute tap handler.
        /// </summary>
        AvailabilityCheckerState AppState;
        GroupedReplacementState Groupstate;

        public AvailabilityCheckerPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The top of the navigation stack, cast to this page type; the result is null when
            // another page type is on top.
            currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] as AvailabilityCheckerPage;
            // If the binding context is not this state type, a new instance is created and kept
            // only in this field.
            AppState = BindingContext as AvailabilityCheckerState ?? new AvailabilityCheckerState();
            Groupstate = GroupedView.BindingContext as GroupedReplacementState ?? new GroupedReplacementState();

            AppState.InitOntime();

            // The hard casts throw if a resource key is missing or holds another type.
            CheckAvailabilityListViewTemplateSelector aTemp = (CheckAvailabilityListViewTemplateSelector)Resources["AvailTemplateSelector"];
            aTemp.DefaultTemplate = (DataTemplate)Resources["defaultTemplate"];
            aTemp.WithPromotionTemplate = (DataTemplate)Resources["promotionTemplate"];

            CheckAvailabilitySubstituteListViewTemplateSelector asTemp = (CheckAvailabilitySubstituteListViewTemplateSelector)Resources["AvailSubstituteTemplateSelector"];
            asTemp.DefaultTemplate = (DataTemplate)Resources["defaultSubstituteTemplate"];
            asTemp.WithPromotionTemplate = (DataTemplate)Resources["promotionSubstituteTemplate"];
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // Needs OnAppearing to have run first, since AppState is not null-checked here.
            AppState.IfExpand = false;
            Groupstate.IsExpanded = false;
            AppState.PageTitle = "Item Status Check";
        }

        /// <summary>
        /// A tapped product row shows that product's substitutes, through the view model's
        /// ICommandProductSelected with the row's item.
        /// </summary>
        void CheckAvailabilityListViewTemplateSelector_DefaultTemplate_Tapped(object sender, System.EventArgs e)
        {
            var item = (sender as BindableObject)?.BindingContext;
            var command = (BindingContext as AvailabilityCheckerViewModel)?.ICommandProductSelected;
            // Comparing to true skips execution both when the command is null and when CanExecute
            // returns false.
            if (command?.CanExecute(item) == true)
            {
                command.Execute(item);
            }
        }

        /// <summary>
        /// A tapped substitute row opens or closes the substitutes group.
        /// </summary>
        void CheckAvailabilityListViewSubstituteTemplateSelector_DefaultTemplate_Tapped(object sender, System.EventArgs e)
        {
            // Groupstate stays null until the page has appeared, so an earlier tap is ignored.
            if (Groupstate != null)
            {
                Groupstate.IsExpanded = !Groupstate.IsExpanded;
            }
        }
    }
}
