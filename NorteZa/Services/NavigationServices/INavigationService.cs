/*
 * Navigation contract keyed by view model types. It covers pushing by generic or Type argument
 * with an optional parameter, popups, the home page and specific pages, popping, and back-stack
 * queries and removals.
 */
using NorteZa.Helpers.DIBaseViewModel;
using System;
using System.Threading.Tasks;

namespace NorteZa.Services.NavigationServices
{
    public interface INavigationService
    {
        Task InitializeAsync(bool hasNotification);
        Task NavigateToAsync<TViewModel>() where TViewModel : BaseAbstractViewModel;
        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseAbstractViewModel;
        Task NavigateToAsync(Type viewModelType);
        Task NavigateToAsync(Type viewModelType, object parameter);
        /// <summary>
        /// Unlike the other generic overloads, TViewModel here has no BaseAbstractViewModel
        /// constraint, and the Type overloads are not checked at compile time either.
        /// </summary>
        Task NavigateToPopupAsync<TViewModel>(object parameter) ;
        Task NavigateToSpecificPage(Type pageType, Type viewModelType);
        Task NavigateToHomePage();
        Task PopAsync(bool animate = true);
        Task RemoveLastFromBackStackAsync();
        Task RemoveBackStackAsync();
        Task PopToPage(Type pageType);
        Task<bool> IsPageAvailableInStack(Type pageType); 
        Task RemovePageFromNavigationStack(Type page);
    }
}
