/*
 * When fired by an autocomplete, marks the search bar as unfocused.
 */
namespace NorteZa.HomeModule.ItemSearchPage.Model
{
    using NorteZa.HomeModule.ItemSearchPage.ViewModel;
    using Syncfusion.SfAutoComplete.XForms;
    using Xamarin.Forms;

    public class UnfocusedTriggerAction : TriggerAction<SfAutoComplete>
    {
        protected override void Invoke(SfAutoComplete sender)
        {
            // The flag is static, so every view model instance sees this change.
            ItemSearchPageViewModel.ViewModelIsSearchBarFocused = false;
        }
    }
}
