/*
 * Sends every backend call through one gate. Each public method builds a lambda that gets the
 * Refit client from RentenorApi at user-initiated priority. The lambda calls one endpoint with the
 * configured environment and the request model, and most endpoints also get a bearer header. The
 * method then hands that lambda to RemoteRequestAsync. RemoteRequestAsync returns a locally built
 * BadRequest response when the device is offline or the API host doesn't answer; otherwise it runs
 * the lambda under a Polly retry policy. Each public method also registers a
 * CancellationTokenSource in runningTasks under its task's Id, and a loss of connectivity cancels
 * and clears those entries.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.AvailabilityChecker.Model.Requests;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CategoryModule.Model;
using NorteZa.Feedback.Model;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.BrandsPage.Model;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.Menu.Model;
using NorteZa.NexusModule.NexusRedemption.Model;
using NorteZa.NexusModule.NexusRegistration.Model;
using NorteZa.Order.Model;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.Model;
using NorteZa.Services.NavigationServices;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.ShopingCart.Model;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.DeviceInfo.Model;
using NorteZa.UserModule.Profile.Model;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.UserModule.SignUp.Model;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills.DependencyInjection;
using Fusillade;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Polly;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace NorteZa.Services.NetworkServices
{
    /// <summary>
    /// Implements IApiManager as a thin layer over the Refit client. Its only mutable state is
    /// runningTasks plus the IsConnected and IsReachable flags, and every call made through the
    /// same instance shares them.
    /// </summary>
    public class ApiManager : IApiManager
    {
        /// <summary>
        /// Supplies the Refit client. GetApi is called again on each attempt inside the request
        /// lambdas, not once at construction.
        /// </summary>
        private IApiService<IRentenorApi> RentenorApi;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        protected readonly INavigationService navigationService;

        /// <summary>
        /// Captured once from the connectivity plugin. The offline flag, the change event and the
        /// reachability probe all go through this one object.
        /// </summary>
        private IConnectivity _connectivity = CrossConnectivity.Current;
        /// <summary>
        /// The constructor seeds this flag and OnConnectivityChanged keeps it current.
        /// RemoteRequestAsync reads it to choose the 901 error without any network round trip.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Each probe in RemoteRequestAsync overwrites this flag, so it reflects the latest call's
        /// check rather than a standing state, and overlapping calls overwrite each other's value.
        /// </summary>
        public bool IsReachable { get; set; }


        /// <summary>
        /// Order matters here: IsConnected is read from the plugin before the handler is
        /// subscribed, so a request made before any change event still sees the real state. The
        /// deserializer and navigation service come from the service locator, not from constructor
        /// parameters.
        /// </summary>
        public ApiManager(IApiService<IRentenorApi> _RentenorApi)
        {
            RentenorApi = _RentenorApi;
            IsConnected = _connectivity.IsConnected;
            _connectivity.ConnectivityChanged += OnConnectivityChanged;

            // Used in this class only to serialize the two synthetic error bodies that
            // RemoteRequestAsync builds.
            ApiResponseDeserializer = Locator.Instance.Resolve<IApiResponseDeserializer>();
            navigationService = Locator.Instance.Resolve<INavigationService>();
        }

        /// <summary>
        /// Maps a task Id to the CancellationTokenSource created alongside it. Every public method
        /// adds an entry, and entries leave on a successful attempt or when connectivity is lost.
        /// Dictionary.Add throws ArgumentException if the key is already present, so it relies on
        /// distinct task Ids among live entries.
        /// </summary>
        private Dictionary<int, CancellationTokenSource> runningTasks = new Dictionary<int, CancellationTokenSource>();

        /// <summary>
        /// Only a transition to disconnected touches runningTasks. A reconnect updates IsConnected
        /// and nothing else.
        /// </summary>
        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The flag is set before the loop, so a request that starts while entries are being
            // cancelled already sees the offline state and takes the 901 branch.
            IsConnected = e.IsConnected;
            if (!e.IsConnected)
            {
                // ToList takes a snapshot first, because removing entries from a Dictionary while
                // enumerating it directly throws InvalidOperationException.
                foreach (var item in runningTasks.ToList())
                {
                    item.Value.Cancel();
                    runningTasks.Remove(item.Key);
                }
            }
        }

        /// <summary>
        /// Adapter for a caller that already holds a started task. The lambda returns that same
        /// task object each time it is invoked rather than starting a new request.
        /// </summary>
        protected Task<TData> RemoteRequestAsync<TData>(Task<TData> task) where TData : HttpResponseMessage, new()
        {
            return RemoteRequestAsync(() => task);
        }

        /// <summary>
        /// Takes a factory so each policy attempt can start its own HTTP call. The flow is: cached
        /// offline check, then the reachability probe, then the retry policy. Exception types
        /// outside the policy are not retried, and a handled exception that recurs on the last
        /// attempt propagates to the caller.
        /// </summary>
        private async Task<TData> RemoteRequestAsync<TData>(Func<Task<TData>> request) where TData : HttpResponseMessage, new()
        {
            // The new() constraint allows a default response to be built here. It is returned
            // as-is only from the two error branches; the network path replaces it with the
            // policy's result.
            var response = new TData();

            #region Application Error Handling
            // Example: with IsConnected false, the caller gets HTTP 400 at once, with a JSON body
            // carrying status 901 and traceId ELTETIA-001; no probe or request is sent.
            if (!IsConnected)
            {
                // Both early exits use BadRequest, so the HTTP status alone can't tell them apart.
                // Only the body's status (901 or 902), title and traceId distinguish them.
                response.StatusCode = HttpStatusCode.BadRequest;
                response.Content = new StringContent(ApiResponseDeserializer.getObjectSerialized(new BaseApiResponseModel
                {
                    title = "No Network Connection.",
                    status = 901,
                    type = "APP Handled Error",
                    traceId = "ELTETIA-001"
                }));
                return response;
            }
            // Checks that the host answers on the API port within 5000 ms before any request goes out.
            // This runs on every call, so a slow or missing host adds up to five seconds before
            // the 902 error comes back.
            IsReachable = await _connectivity.IsRemoteReachable(RentenorApiConfig.ApiHostName, port: RentenorApiConfig.ApiPort, msTimeout: 5000);
            // Reached when the plugin reports a connection but the API host didn't answer the
            // probe in time. Nothing is sent to the API, and the body carries status 902.
            if (!IsReachable)
            {
                response.StatusCode = HttpStatusCode.BadRequest;
                response.Content = new StringContent(ApiResponseDeserializer.getObjectSerialized(new BaseApiResponseModel
                {
                    title = "No Internet Connection",
                    status = 902,
                    type = "APP Handled Error",
                    traceId = "ELTETIA-002"
                }));
                return response;
            }
            #endregion

            // Retries once on WebException, ApiException, TaskCanceledException or
            // TimeoutException. The wait is 2^retryAttempt seconds; with retryCount 1 only
            // retryAttempt 1 occurs, giving a single 2-second pause and at most two attempts.
            response = await Policy
                .Handle<WebException>()
                .Or<ApiException>()
                .Or<TaskCanceledException>()
                .Or<TimeoutException>()
                .WaitAndRetryAsync(retryCount: 1, sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))).
                ExecuteAsync(async () =>
                {
                    // The factory is called inside the policy, so every attempt calls GetApi again
                    // and re-reads Settings.CurrentAccessToken. A token that changes between
                    // attempts is therefore used on the retry.
                    var task = request();
                    var resp = await task;

                    // Runs only after the await completes without throwing. An attempt that throws
                    // skips this line and leaves runningTasks as it was.
                    runningTasks.Remove(task.Id);
                    return resp;
                });

            return response;
        }

        private Dictionary<string, Task<HttpResponseMessage>> taskContainer = new Dictionary<string, Task<HttpResponseMessage>>();

        #region Availability Checker Calls

        /// <summary>
        /// Pattern shared by every public method below. RemoteRequestAsync starts running as soon
        /// as it is called, so its offline check has already run when Add executes. The returned
        /// task's Id keys the token source, and the response, synthetic or from the server, is
        /// passed back unchanged.
        /// </summary>
        public async Task<HttpResponseMessage> GetAvailabilityCheckAvailability(AvailabilityCheckRequestModel obj)
        {
            // Registered below so that OnConnectivityChanged can call Cancel on it if connectivity
            // drops while this call is outstanding.
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Availability_CheckAvailability(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> GetAvailabilityHomePageCategories(AvailabilityCategoryRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Availability_GetHomePageCategories(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// The Refit method behind this wrapper is Availability_GetProductsForCategory. Search for
        /// that name, not this one, when tracing the endpoint.
        /// </summary>
        public async Task<HttpResponseMessage> GetAvailabilityCategoryProducts(AvailabilityProductRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Availability_GetProductsForCategory(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        /// <summary>
        /// A separate endpoint from SearchNearbyOutlets further down, which takes a
        /// SearchOutletsRequestModel and calls its own Refit method.
        /// </summary>
        public async Task<HttpResponseMessage> GetNearbyOutlets(GetNearbyOutletsRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetNearbyOutlets(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        #endregion

        #region Review Calls
        /// <summary>
        /// Sends a FeedbackRequestModel. The Feedback method further down is a different endpoint
        /// that takes a FeedbackSubmitRequest.
        /// </summary>
        public async Task<HttpResponseMessage> Review(FeedbackRequestModel user)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Review(RentenorApiConfig.Environment, user, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region Refresh Tocken
        /// <summary>
        /// Passes no Authorization header, so it doesn't depend on Settings.CurrentAccessToken. The
        /// policy still retries it once on the handled exceptions.
        /// </summary>
        public async Task<HttpResponseMessage> RefreshTocken(RefreshTockenRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).RefreshToken(RentenorApiConfig.Environment, obj));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region User calls
        /// <summary>
        /// Sends no bearer token. Every other call in this region passes one, CreateAccount
        /// included.
        /// </summary>
        public async Task<HttpResponseMessage> SignInUser(LoginRequestModel user)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).SignInUser(RentenorApiConfig.Environment, user));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        /// <summary>
        /// The bearer header is built from whatever Settings.CurrentAccessToken holds when each
        /// attempt starts, not when this method is entered.
        /// </summary>
        public async Task<HttpResponseMessage> CreateAccount(SignUpRequestModel user)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).CreateAccount(RentenorApiConfig.Environment, user, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> NexusRegistration(NexusRegistrationRequestModel user)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).NexusRegistration(RentenorApiConfig.Environment, user, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        /// <summary>
        /// DeliveryAddress and HomeDeliveryAddress call different Refit methods with different
        /// models: CreateDeliveryRequestModel here, HomeDeliveryRequestModel below.
        /// </summary>
        public async Task<HttpResponseMessage> DeliveryAddress(CreateDeliveryRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).DeliveryAddress(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> HomeDeliveryAddress(HomeDeliveryRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).HomeDeliveryAddress(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> Profile(ProfileRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Profile(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> VerifyEmail(VerifyEmailRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).VerifyEmail(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> Feedback(FeedbackSubmitRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Feedback(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> Device(DeviceDataRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Device(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        /// <summary>
        /// A synthetic 901 or 902 response here means the delete request itself was never sent, so
        /// it says nothing about the account's state on the server.
        /// </summary>
        public async Task<HttpResponseMessage> UserDelete(UserDeleteRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).UserDelete(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        #endregion

        #region Category Module
        public async Task<HttpResponseMessage> GetCategoryReferenceData(CategoryRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetCategoryReferenceData(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region User Information
        /// <summary>
        /// GetReferenceDataOpen below takes the same ReferenceDataRequest but calls a different
        /// Refit method and sends no bearer token.
        /// </summary>
        public async Task<HttpResponseMessage> GetReferenceData(ReferenceDataRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetReferenceData(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> GetReferenceDataOpen(ReferenceDataRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetReferenceDataOpen(RentenorApiConfig.Environment, obj));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region Customer Register A&C
        /// <summary>
        /// ClientSettingsVesrsionCheck further down takes the same ClientSettingRequest but calls
        /// its own Refit method without a bearer token.
        /// </summary>
        public async Task<HttpResponseMessage> ClientSettings(ClientSettingRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).ClientSettings(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        public async Task<HttpResponseMessage> SearchNearbyOutlets(SearchOutletsRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).SearchNearbyOutlets(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region Notification and offers
        public async Task<HttpResponseMessage> GetNotification(NotificationRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetNotification(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        /// <summary>
        /// GetCustomPage and GetCustomPageDetails hit separate endpoints with separate request
        /// models; this class doesn't link the two calls.
        /// </summary>
        public async Task<HttpResponseMessage> GetCustomPage(CustomPageRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetCustomPage(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> GetCustomPageDetails(GetCustomPageDetailsRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetCustomPageDetails(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #region Nexus

        public async Task<HttpResponseMessage> GetNexusData(GetNexusDataRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetNexusData(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        #endregion
        #region Home & Main Category
        public async Task<HttpResponseMessage> HomeCategories(HomaMaincategoryRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).HomeCategories(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// The Refit method behind this wrapper is Search, not SearchItems.
        /// </summary>
        public async Task<HttpResponseMessage> SearchItems(SearchRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Search(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }


        #endregion
        #region Utilities

        /// <summary>
        /// Every utility call in this region passes the bearer token and follows the shared
        /// pattern; they differ only in model and Refit method.
        /// </summary>
        public async Task<HttpResponseMessage> UtilityTemplates(UtilityTemplatesRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).UtilityTemplates(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> GetInitialUtilityData(UtilityInitialDataRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).GetInitialUtilityData(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// The Refit method here is UtilitiesCheckout. UtilityMakePayment below is a separate
        /// endpoint with its own model.
        /// </summary>
        public async Task<HttpResponseMessage> UtilityPaymentCheckout(UtilityPaymentCheckoutRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).UtilitiesCheckout(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> Transactions(UtilityTransactionsRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Transactions(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> ValidateAccount(ValidateAccountRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).ValidateAccount(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> Commission(CommissionRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Commission(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> UtilityMakePayment(UtilityMakePaymentRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).UtilityMakePayment(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region Orders
        /// <summary>
        /// The Refit methods behind the two order wrappers are spelled MyOreders and
        /// MyOrederDetails; use those spellings when tracing.
        /// </summary>
        public async Task<HttpResponseMessage> MyOrders(OrderRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).MyOreders(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> ValidateOrderDetails(ValidateOrderDetailsRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).ValidateOrderDetails(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }


        public async Task<HttpResponseMessage> MyOrderDetails(OrderDetailRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).MyOrederDetails(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        #endregion


        #region Place My Order

        public async Task<HttpResponseMessage> ValidateCart(ValidateCartRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).ValidateCart(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> DefaultInfo(DefaultInfoRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).DefaultInfo(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// The Refit method behind this wrapper is Checkout, and it takes a
        /// CartCheckoutRequestModel.
        /// </summary>
        public async Task<HttpResponseMessage> PlaceMyOrder(CartCheckoutRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).Checkout(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// This endpoint is separate from UtilityMakePayment: it takes a PaymentRequestModel rather
        /// than a UtilityMakePaymentRequestModel.
        /// </summary>
        public async Task<HttpResponseMessage> MakePayment(PaymentRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).MakePayment(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion

        #region Check Quota
        public async Task<HttpResponseMessage> CheckQuota(QuotaRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).CheckQuota(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
        #endregion


        /// <summary>
        /// Sends no bearer token, unlike ClientSettings, so it doesn't depend on
        /// Settings.CurrentAccessToken.
        /// </summary>
        public async Task<HttpResponseMessage> ClientSettingsVesrsionCheck(ClientSettingRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).ClientSettingsVesrsionCheck(RentenorApiConfig.Environment, obj));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> CheckOrder(CheckOrderRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).CheckOrder(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> SaveCart(SaveCartRequestModel obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).SaveCart(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// NexusRedeemRequest, NexusRedeemConfirm and NexusRedeemReverse each map to the same-named
        /// Refit method and pass the bearer token. No order among them is enforced here; each call
        /// stands alone.
        /// </summary>
        public async Task<HttpResponseMessage> NexusRedeemRequest(NexusRedeemRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).NexusRedeemRequest(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        public async Task<HttpResponseMessage> NexusRedeemConfirm(NexusRedeemConfirmRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).NexusRedeemConfirm(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }

        /// <summary>
        /// With only one retry, a reverse that hits a handled exception twice surfaces that
        /// exception to the caller, and this class doesn't retry it any further.
        /// </summary>
        public async Task<HttpResponseMessage> NexusRedeemReverse(NexusReverseRequest obj)
        {
            var cn = new CancellationTokenSource();
            var task = RemoteRequestAsync(() => RentenorApi.GetApi(Priority.UserInitiated).NexusRedeemReverse(RentenorApiConfig.Environment, obj, $"Bearer {Settings.CurrentAccessToken}"));
            runningTasks.Add(task.Id, cn);
            var response = await task;
            return response;
        }
    }
}
