/*
 * Calls the app's ApiManager directly against the fixture's server and reads the replies through
 * the app's response deserializer. One test checks a successful reference-data call. The other
 * checks a server validation error, and then the reply the app builds itself when the connectivity
 * plugin reports no network. App's static constructor has to build the Locator before the
 * deserializer can be resolved.
 */
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;
using Plugin.Connectivity;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Services
{
    [Collection("app")]
    public class ApiManagerTests
    {
        private readonly AppFixture fixture;
        private readonly IApiResponseDeserializer deserializer;

        public ApiManagerTests(AppFixture fixture)
        {
            this.fixture = fixture;
            // App's static constructor builds the Locator the ApiManager resolves from.
            RuntimeHelpers.RunClassConstructor(typeof(App).TypeHandle);
            deserializer = Locator.Instance.Resolve<IApiResponseDeserializer>();
        }

        /// <summary>
        /// Each call gets a new manager with its own ApiService for the configured API URL.
        /// </summary>
        private static ApiManager NewApiManager()
        {
            // As the view models make it.
            return new ApiManager(new ApiService<IRentenorApi>(RentenorApiConfig.ApiUrl));
        }

        [Fact]
        public void ReferenceDataCallComesBackDeserializedFromTheServer()
        {
            var request = new ReferenceDataRequest
            {
                type = Constants.REF_PHONE_CODES,
                parentId = string.Empty,
                deliveryAddressId = string.Empty,
                storeId = string.Empty,
                clientId = Constants.CLIENT_ID,
                deviceId = Constants.DEVICE_ID,
                deviceType = Constants.DEVICE_TYPE
            };

            var response = NewApiManager().GetReferenceDataOpen(request).GetAwaiter().GetResult();
            Assert.True(response.IsSuccessStatusCode);
            var answer = deserializer.GetResponseDeserialized<CityResponseModel>(response).GetAwaiter().GetResult();

            Assert.True(answer.isSuccess);
            Assert.Contains(answer.result, r => r.name == "+94" && r.description == "Sri Lanka");
            // The server's phone-code list holds three entries, and one of them is Sri Lanka with
            // "+94".
            Assert.Equal(3, answer.result.Count);
        }

        [Fact]
        public void ErrorRepliesAndNoNetworkComeBackAsTheAppReadsThem()
        {
            // The server's validation error arrives as isSuccess false with its message.
            var login = new LoginRequestModel
            {
                action = Constants.LOGIN_SERVICE,
                attributes = new UserAttributesModel { phoneNumber = "7712", correlationId = string.Empty, otp = string.Empty, countryId = "1" },
                deviceId = Constants.DEVICE_ID,
                clientId = Constants.CLIENT_ID,
                deviceType = Constants.DEVICE_TYPE
            };
            // The number "7712" is too short for a Sri Lankan number, so the server rejects it
            // with the message checked below.
            var response = NewApiManager().SignInUser(login).GetAwaiter().GetResult();
            var answer = deserializer.GetResponseDeserialized<LoginResponseModel>(response).GetAwaiter().GetResult();
            Assert.False(answer.isSuccess);
            Assert.Equal("A mobile number for Sri Lanka has 9 digits.", answer.Error.Message);

            // Without a network the call is not sent: a 400 made by the app, status 901, and the
            // server sends no code.
            var network = (ConnectivityImplementation)CrossConnectivity.Current;
            // Switches the network state that the app sees through the host's connectivity
            // implementation, on the UI thread.
            FormsHost.Invoke(() => network.SetConnected(false));
            try
            {
                // A valid number here means a missing message below comes from the network check
                // and not from validation.
                login.attributes.phoneNumber = "771000901";
                var offline = NewApiManager().SignInUser(login).GetAwaiter().GetResult();
                Assert.Equal(HttpStatusCode.BadRequest, offline.StatusCode);
                var problem = deserializer.GetResponseDeserialized<BaseApiResponseModel>(offline).GetAwaiter().GetResult();
                Assert.Equal(901, problem.status);
                Assert.Equal("No Network Connection.", problem.title);
                // Gives any request that did leave the app time to reach the server before
                // checking that no code was sent.
                System.Threading.Thread.Sleep(500);
                Assert.Null(fixture.State.LastMessageTo("+94771000901"));
            }
            finally
            {
                // Restores the network even when an assert fails, because later tests share this
                // state.
                FormsHost.Invoke(() => network.SetConnected(true));
            }
        }
    }
}
