using NorteZa.HomeModule.HomePage.ViewModel;

namespace NorteZa.Services.HomeCategoryTabs
{
    /// <summary>
    /// Reads and switches the tab shown on the home page (HomaMaincategoryPage).
    /// </summary>
    public interface IHomeCategoryTabService
    {
        HomeCategoryTabSwitcher GetCurrentHomeCategoryTab();

        void SetCurrentHomeCategoryTab(HomeCategoryTabSwitcher homeCategoryTabSwitcher);
    }
}
