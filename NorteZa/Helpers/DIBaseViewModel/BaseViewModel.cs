/*
 * Base view model that gives each derived view model its services, an API manager and error
 * reporting. The constructor pulls each service from the shared Locator, so those services must be
 * registered before any view model is built. Property change notifications raised by the base
 * class or by OnPropertyChanged reach subscribers through this class's own PropertyChanged event.
 * Exceptions are reported to App Center Crashes through TrackError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NorteZa.Services.AuthService;
using NorteZa.Services.CalculationServices.CartCalculationService;
using NorteZa.Services.CalculationServices.UtilityCalculationService;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.CountdownService;
using NorteZa.Services.LocationServices;
using NorteZa.Services.DialogServices;
using NorteZa.Services.NavigationServices;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.PromotionServices;
using NorteZa.Services.Common;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;
using NorteZa.Services.GuestUserPopupService;
using NorteZa.Services.TimeService;
using NorteZa.Services.PaymentServices.PaymentDetailsService;
using Microsoft.AppCenter.Crashes;

namespace NorteZa.Helpers.DIBaseViewModel
{
    public class BaseViewModel : BaseAbstractViewModel, INotifyPropertyChanged
    {
        protected readonly INavigationService NavigationService;

        /// <summary>
        /// Field initializers run before the constructor body, so this client is built with the
        /// configured API URL before the constructor wraps it in ApiManager; each view model
        /// instance gets its own client.
        /// </summary>
        readonly IApiService<IRentenorApi> makeUpApi = new ApiService<IRentenorApi>(RentenorApiConfig.ApiUrl);
        public IApiManager ApiManager;

        protected readonly IDialogService DialogService;
        protected readonly ILocationService LocationService;
        protected readonly IPromotionService PromotionService;
        protected readonly ICountdownService CountdownService;
        protected readonly ICommonMethodsService CommonMethodsService;
        protected readonly IAuthService AuthService;
        protected readonly ICartCalcService CartCalcService;
        protected readonly IWeightCalcService WeightCalService;
        protected readonly IGuestUserPopupService GuestUserPopupService;
        protected readonly IUtilityCalcService UtilityCalcService;
        protected readonly ITimeService TimeService;
        protected readonly IPaymentDetailsService PaymentDetailsService;

        /// <summary>
        /// This declaration hides the base class's PropertyChanged event, so subscribers reached
        /// through this type only hear what is raised here or forwarded by the constructor.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel()
        {
            NavigationService = Locator.Instance.Resolve<INavigationService>();
            ApiManager = new ApiManager(makeUpApi);
            // Forwards the base class's notifications to this class's event with this view model
            // as sender; without it, changes raised in the base would not reach subscribers of the
            // hiding event.
            base.PropertyChanged += (sender, e) => PropertyChanged?.Invoke(this, e);

            DialogService = Locator.Instance.Resolve<IDialogService>();
            LocationService = Locator.Instance.Resolve<ILocationService>();
            PromotionService = Locator.Instance.Resolve<IPromotionService>();
            CountdownService = Locator.Instance.Resolve<ICountdownService>();
            CommonMethodsService = Locator.Instance.Resolve<ICommonMethodsService>();
            AuthService = Locator.Instance.Resolve<IAuthService>();
            CartCalcService = Locator.Instance.Resolve<ICartCalcService>();
            WeightCalService = Locator.Instance.Resolve<IWeightCalcService>();
            GuestUserPopupService = Locator.Instance.Resolve<IGuestUserPopupService>();
            UtilityCalcService = Locator.Instance.Resolve<IUtilityCalcService>();
            TimeService = Locator.Instance.Resolve<ITimeService>();
            PaymentDetailsService = Locator.Instance.Resolve<IPaymentDetailsService>();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void TrackError(Exception ex, Dictionary<string, string> parameters = null)
        {
            // A null dictionary goes to the single-argument overload, so callers can leave out
            // extra properties entirely.
            if (parameters == null)
            {
                Crashes.TrackError(ex);
                return;
            }
            Crashes.TrackError(ex, parameters);
        }
    }
}
