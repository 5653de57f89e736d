using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.HomeModule.HomePage.ViewModel
{
    /// <summary>
    /// View model of HomePage, a page that only paints two status circles; it binds nothing.
    /// </summary>
    public class HomePageViewModel : BaseViewModel
    {
    }
}
