/*
 * Reads and writes the current home tab through the view model of the element named
 * homaMaincategoryPage inside the app's main page. Both methods need MainPage to be a ContentPage
 * that holds that named page, with a HomaMaincategoryViewModel as its BindingContext.
 */
using NorteZa.HomeModule.HomePage.ViewModel;
using Xamarin.Forms;

namespace NorteZa.Services.HomeCategoryTabs {
    public class HomeCategoryTabService : IHomeCategoryTabService {
        public HomeCategoryTabService() {
        }

        public HomeCategoryTabSwitcher GetCurrentHomeCategoryTab() {
            var homaMaincategoryViewModel = (HomaMaincategoryViewModel)((ContentPage)App.Current.MainPage).FindByName<ContentPage>("homaMaincategoryPage").BindingContext;
            return homaMaincategoryViewModel.CurrentStateText;
        }

        public void SetCurrentHomeCategoryTab(HomeCategoryTabSwitcher homeCategoryTabSwitcher) {
            var homaMaincategoryViewModel = (HomaMaincategoryViewModel)((ContentPage)App.Current.MainPage).FindByName<ContentPage>("homaMaincategoryPage").BindingContext;
            homaMaincategoryViewModel.CurrentStateText = homeCategoryTabSwitcher;
        }
    }
}
