/*
 * Sets up the application object: the dependency container is built once in the static
 * constructor, and the instance constructor either shuts down on a rooted device or loads
 * resources, sets the culture, resolves services, wires connectivity handlers and starts
 * navigation. The two connectivity handlers share the IsInternet flag, so a lost connection pushes
 * one connection-lost page and a restored one pops it. On start, CheckVersion reads client
 * settings from the server and sets IsVersionChanged, IsForcetoUpdate and StoreURI, which OnStart
 * then reads to decide whether to prompt for an update. Accepting an update opens the store, and
 * clearData signs the user out and resets cart state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;
using NorteZa.Onboarding.View;
using NorteZa.Utills.DependencyInjection;
using NorteZa.PartialViews.Views.FailPages.ConnectionLost.ViewModel;
using NorteZa.Onboarding.ViewModel;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.DialogServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorteZa.Resx;
using NorteZa.Helpers.Settings;
using NorteZa.Utills;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Services.ApplicationService;
using NorteZa.Services.NavigationServices;
using NorteZa.Services.LocalizationService;
using Microsoft.AppCenter.Crashes;
using NorteZa.Services.Common;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Multilingual;

namespace NorteZa
{
    public partial class App : Application
    {
        /// <summary>
        /// Converts the display's pixel height to device-independent units by dividing by density;
        /// for example 1920 px at density 3 gives 640.
        /// </summary>
        public static double DeviceHeight => DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;

        public static double DeviceWidth => DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

        public IApiManager ApiManager;

        
        
        /// <summary>
        /// Created per instance for the configured API URL; CheckVersion wraps it in a new
        /// ApiManager on each call.
        /// </summary>
        private IApiService<IRentenorApi> makeUpApi =
    new ApiService<IRentenorApi>(RentenorApiConfig.ApiUrl);

        /// <summary>
        /// Resolved during field initialization, which works only because the static constructor
        /// has already built the Locator container.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer
= Locator.Instance.Resolve<IApiResponseDeserializer>();

        public IDialogService DialogService { get; }

        protected readonly INavigationService NavigationService;

        /// <summary>
        /// Used only by clearData to drop stored cart records on sign-out.
        /// </summary>
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository
        = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();

        readonly IAvailabilityAPIService AvailabilityAPIService;

        #region Sample Code

        /// <summary>
        /// Runs before any instance field initializer, so every Locator.Instance.Resolve call in
        /// this class sees a built container.
        /// </summary>
        static App()
        {
            BuilDependencies();
        }

        private static void BuilDependencies()
        {
            Locator.Instance.Build();
        }

        /// <summary>
        /// Written by CheckVersion and read by OnStart only when IsVersionChanged is also true, so
        /// a force flag alone triggers no prompt.
        /// </summary>
        public bool IsForcetoUpdate { get; set; }

        public bool IsVersionChanged { get; set; }

        /// <summary>
        /// Starts true and is flipped by the connectivity handlers to ensure each loss and each
        /// recovery is acted on only once.
        /// </summary>
        public bool IsInternet { get; set; }

        /// <summary>
        /// Set only together with IsVersionChanged, so OnStart opens it only after a version
        /// mismatch has been found.
        /// </summary>
        public string StoreURI { get; set; }

        #endregion



        public App(bool hasNotification = false)
        {
            // On a rooted device none of the services below are resolved, so DialogService,
            // NavigationService and AvailabilityAPIService stay unset for the rest of the app's
            // life.
            var rooted = Xamarin.Forms.RootCheck.RootCheck.Current.IsDeviceRooted();
            IsInternet = true;
            if (!rooted)
            {
                this.InitializeComponent();
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
                SamplesCatalog.Initialize();

                

                Locator.Instance.Resolve<ILocalizationService>().SetAppResourceCulture("Lan_En");

                DialogService = Locator.Instance.Resolve<IDialogService>();
                NavigationService = Locator.Instance.Resolve<INavigationService>();
                AvailabilityAPIService = Locator.Instance.Resolve<IAvailabilityAPIService>();

                // The flag is cleared before the navigation is awaited, so further disconnect
                // events raised during navigation do not push a second connection-lost page.
                CrossConnectivity.Current.ConnectivityTypeChanged += async (sender, args) =>
                {
                    if (args.IsConnected == false && IsInternet)
                    {
                        IsInternet = false;
                       
                        await NavigationService.NavigateToAsync<ConnectionLostViewModel>();
                         
                    }
                };

                // Pops only when a disconnect was recorded, so a reconnect without an earlier loss
                // leaves the navigation stack untouched.
                CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
                {
                    if (args.IsConnected && !IsInternet)
                    {
                        await NavigationService.PopAsync(true);
                        IsInternet = true;
                    }
                };

               
                // The returned task is not awaited, so the constructor returns while navigation is
                // still initializing.
                InitNavigation(hasNotification);
            }
            else
            {
                // Runs on the main thread so the toast can be shown; the app shows the message,
                // waits five seconds, then asks the platform service to close, and the
                // null-conditional call skips closing if no service is registered.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    DependencyService.Get<Services.TostService.IMessage>().ShortAlert("Not supported on Rooted Devices");
                    await Task.Delay(5000);
                    DependencyService.Get<IApplicationService>()?.closeApplication();
                });
                return;
            }
        }

      
        Task InitNavigation(bool hasNotification)
        {
            return Locator.Instance.Resolve<INavigationService>().InitializeAsync(hasNotification);
        }

        /// <summary>
        /// Returns a new root page on each call rather than reusing one.
        /// </summary>
        public static Page GetMainPage()
        {
            return new RootMasterDetailPage();
        }

        private async Task CheckVersion()
        {
            try
            {
                var clientSettingRequest = new HomeModule.MenuWebPage.Model.ClientSettingRequest();
                clientSettingRequest.action = Constants.ACTION_SETTING;
                clientSettingRequest.clientId = Constants.CLIENT_ID;

                ApiManager = new ApiManager(makeUpApi);

                var serializeObj = JsonConvert.SerializeObject(clientSettingRequest);

                // A non-success status falls through without any message, leaving every flag
                // false.
                HttpResponseMessage responseMessage = await ApiManager.ClientSettingsVesrsionCheck(clientSettingRequest);

                if (responseMessage.IsSuccessStatusCode)
                {
                    var clientSettingResponse = await ApiResponseDeserializer.GetResponseDeserialized<HomeModule.MenuWebPage.Model.ClientSettingResponse>(responseMessage);

                    if (clientSettingResponse.isSuccess)
                    {
                        var items = new System.Collections.ObjectModel.ObservableCollection<HomeModule.MenuWebPage.Model.ClientSettingResult>(clientSettingResponse.result);


                        // Takes the first settings entry whose type matches the version key; if
                        // there is none, objectList is null and no flag changes.
                        List<Dictionary<string, string>> objectList = (from o in items
                                                                       where o.type == "AppVesrionInfo"
                                                                       select o).FirstOrDefault()?.valueList;

                        if (objectList != null)
                        {
                            foreach (var displayItem in objectList)
                            {
                                // Within one dictionary the force key is checked only when the
                                // version key is absent, so a dictionary holding both keys sets
                                // only IsVersionChanged; for example
                                // {"CurrentAndriodVersion":"1.7.0"} on Android sets
                                // IsVersionChanged and the Play Store URI.
                                if (Device.RuntimePlatform == Constants.PLATFORM_IOS)
                                {
                                    if (displayItem.ContainsKey("CurrentiOSVersion"))
                                    {
                                        if (displayItem["CurrentiOSVersion"] != Constants.PLATFORM_IOS_VERSION)
                                        {
                                            IsVersionChanged = true;
                                            StoreURI = "itms-apps://itunes.apple.com/us/app/Rentenor/id0000000000";
                                        }
                                    }
                                    else if (displayItem.ContainsKey("ForceUpdateiOS"))
                                    {
                                        if (displayItem["ForceUpdateiOS"] == "true")
                                        {
                                            IsForcetoUpdate = true;
                                        }
                                    }
                                }

                                if (Device.RuntimePlatform == "Android")
                                {
                                    if (displayItem.ContainsKey("CurrentAndriodVersion"))
                                    {
                                        if (displayItem["CurrentAndriodVersion"] != "1.6.1")
                                        {
                                            IsVersionChanged = true;
                                            StoreURI = "market://details?id=com.eltetia.norteza";
                                        }
                                    }
                                    else if (displayItem.ContainsKey("ForceUpdateAndriod"))
                                    {
                                        if (displayItem["ForceUpdateAndriod"] == "true")
                                        {
                                            IsForcetoUpdate = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(clientSettingResponse.Error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception e)
            {
                // Hides any loading indicator, then rethrows so OnStart's handler decides the
                // outcome.
                DialogService.HideLoading();
                throw;
            }
        }

        /// <summary>
        /// Clears stored tokens and shopping state and marks the user as signed out, then resets
        /// the navigation stack.
        /// </summary>
        private async Task clearData()
        {
            Settings.CurrentAccessToken = string.Empty;
            Settings.CurrentOTPCorrelation = string.Empty;
            Settings.currentRefreshToken = string.Empty;
            AvailabilityAPIService.ShoppingList?.Clear();
            AvailabilityAPIService.ShoppingListCount = 0;
            AvailabilityAPIService.AvailabilityStoresList?.Clear();


            Settings.isSignout = true;
            // Navigating before removing the back stack leaves the onboarding page as the only
            // page, so back navigation cannot return to signed-in screens.
            await NavigationService.NavigateToAsync<OnBoardingViewModel>();
            await NavigationService.RemoveBackStackAsync();

            await CartItemsRepository.RemoveRecord(null);
            Settings.NexusItemAddedToCart = false;
        }
        protected override async void OnStart()
        {
            base.OnStart();
        
            try
            {
                // Any failure in the version check, rethrown or otherwise, is caught below, so
                // start-up continues without an update prompt.
                await CheckVersion();

                if (IsVersionChanged)
                {
                    // A forced update shows a single-button alert, opens the store, signs out and
                    // closes the app, so it cannot keep being used.
                    if (IsForcetoUpdate)
                    {
                        await DialogService.ShowAlertAsync("An update is required to use this app.", "Update Required", "Update Now");
                        await Launcher.OpenAsync(StoreURI);
                        await clearData();
                        DependencyService.Get<IApplicationService>()?.closeApplication();
                    }
                    else
                    {
                        // An optional update opens the store and signs out only when the user
                        // picks "Now"; choosing "Later" leaves the session intact.
                        bool confirm = await DialogService.ShowConfirmAsync("We've done some changes to improve your user experience.", "Stay Up-to-date", "Now", "Later");
                        if (confirm)
                        {
                            await Launcher.OpenAsync(StoreURI);
                            await clearData();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                
            }
        }
    }
}
