/*
 * Enums for home tab selection and the deals toggle, numbered in declared order.
 */
namespace NorteZa.HomeModule.HomePage.ViewModel
{
    public enum HomeCategoryTabSwitcher
    {
        Home,
        Orders,
        Categories,
        Settings,
        Notifications
    }
    public enum DealsToggler
    {
        BelsaRio,
        NexusDeals
    }
}
