/*
 * Lets the user place a single pin for a delivery address on a map, then saves those coordinates
 * with the delivery details. Initialize picks the starting pin from the navigation sender. It uses
 * either the stored coordinates or the result of geocoding the address text over HTTP. After that,
 * map taps, pin drags, pin selection and the current-location button move or record the pin. Every
 * path passes the chosen point into pinLocation through UpdateGeoCode. NextButtonTapped copies
 * that point into the delivery request and sends it. It then either opens the thank-you page and
 * stores the delivery choice in settings, or returns to the edit flow.
 */
using NorteZa.Services.NetworkServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.LMDModule.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.ShopingCart.View;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace NorteZa.LMDModule.ViewModel
{
    public class MapPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Re-entry guard for NextButtonTapped. It is reset in the finally block only after the
        /// whole save and navigation have been awaited.
        /// </summary>
        private bool wasPressed = false;

        #region Bind Properties

        /// <summary>
        /// The map control is created and owned here and exposed for binding, which is why its
        /// events are wired in the constructor.
        /// </summary>
        Map maps;
        public Map Maps
        {
            get { return maps; }
            set
            {
                maps = value;
                OnPropertyChanged(nameof(Maps));
            }
        }

        //Properties
        private string deliveryLabel = string.Empty;

        /// <summary>
        /// Last point recorded by UpdateGeoCode; NextButtonTapped sends its latitude and longitude.
        /// Until a pin is set, it holds the LocationCode made in the constructor.
        /// </summary>
        private LocationCode pinLocation;

        /// <summary>
        /// Cast from Initialize's argument. It holds the sender info, the address text to geocode
        /// and the request that NextButtonTapped sends.
        /// </summary>
        private MapPageNavData NavigationData;

        #endregion

        #region Commands
        public ICommand ICommandGetCurrentLocation { get; set; }
        public ICommand ICommandNextButtonTapped { get; set; }
        public ICommand ICommandBackButtonTapped { get; set; }
        #endregion

        #region Service Reffrence

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        #endregion

        public MapPageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            Maps = new Map();
            // Tapping drops a pin, dragging records where the pin landed, and selecting a pin
            // recentres on it and records it.
            Maps.MapClicked += MapClickedEventTriggered;
            Maps.PinDragEnd += MapsPinDragEnd;
            Maps.SelectedPinChanged += MapsSelectedPinChanged;
            ICommandGetCurrentLocation = new Xamarin.Forms.Command(async () => await GetCurrentLocation());
            ICommandNextButtonTapped = new Xamarin.Forms.Command(async () => await NextButtonTapped());
            ICommandBackButtonTapped = new Xamarin.Forms.Command(async () => await BackTapped());
            pinLocation = new LocationCode();
            ApiResponseDeserializer = _apiResponseDeserializer;
        }

        /// <summary>
        /// The sender decides the starting pin. SetupDeliveryMap always geocodes the address.
        /// SetupDeliveryInfo geocodes only when the stored location is missing or at 0,0, and
        /// otherwise pins the stored location. ChangeDeliveryEditAddress geocodes or pins the
        /// stored location.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData == null)
                {
                    return;
                }

                // Only MapPageNavData is accepted. Another type throws here and goes to
                // TrackError, leaving the map without a pin.
                NavigationData = (MapPageNavData)navigationData;

                if (NavigationData.NavData.SenderView == NavigationSender.SetupDeliveryMap)
                {
                    await GetLocationByAddress();
                }
                else if (NavigationData.NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                {
                    // Missing Params ends setup with no pin and no camera move, unlike the
                    // geocoding fallback, which at least centres the default region.
                    if (NavigationData.NavData.Params == null)
                    {
                        return;
                    }

                    DeliveryAttributes data = (DeliveryAttributes)NavigationData.NavData.Params;
                    // The label becomes the pin's caption in GeneratePin.
                    deliveryLabel = data.label;
                    // A position of 0,0 is treated as no stored location. For example, latitude 0
                    // with longitude 0 geocodes the address, while latitude 0 with any non-zero
                    // longitude is pinned as given.
                    if (data.location == null || (data.location.latitude == 0 && data.location.longitude == 0))
                    {
                        await GetLocationByAddress();
                    }
                    else
                    {
                        GeneratePin(new LocationCode { latitude = data.location.latitude, longitude = data.location.longitude });
                    }
                }
                else if (NavigationData.NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    if (NavigationData.NavData.Params == null)
                    {
                        return;
                    }

                    DeliveryAttributes data = (DeliveryAttributes)NavigationData.NavData.Params;
                    deliveryLabel = data.label;

                    if (data.location == null || (data.location.latitude == 0 && data.location.longitude == 0))
                    {
                        await GetLocationByAddress();
                    }
                    else
                    {
                        LocationCode locationData = data.location;
                        LocationCode cordinate = new LocationCode { latitude = locationData.latitude, longitude = locationData.longitude };
                        GeneratePin(cordinate);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Recentres on the selected pin at a 500 m radius and records its position. A null
        /// SelectedPin, meaning nothing is selected, is ignored.
        /// </summary>
        private void MapsSelectedPinChanged(object sender, SelectedPinChangedEventArgs e)
        {
            try
            {
                if (e.SelectedPin != null)
                {
                    Maps.MoveToRegion(MapSpan.FromCenterAndRadius(e.SelectedPin.Position, Distance.FromMeters(500)), true);
                    LocationCode cordinate = new LocationCode { latitude = e.SelectedPin.Position.Latitude, longitude = e.SelectedPin.Position.Longitude };

                    UpdateGeoCode(cordinate);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// The dragged pin has already moved, so only its final position is recorded; the pin list
        /// is not rebuilt.
        /// </summary>
        private void MapsPinDragEnd(object sender, PinDragEventArgs e)
        {
            try
            {
                if (e.Pin != null)
                {
                    LocationCode cordinate = new LocationCode { latitude = e.Pin.Position.Latitude, longitude = e.Pin.Position.Longitude };
                    UpdateGeoCode(cordinate);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private void MapClickedEventTriggered(object sender, MapClickedEventArgs e)
        {
            try
            {
                // Position is a struct, so new Position{} is 0,0; a tap reported at exactly 0,0 is
                // ignored.
                if (e != null && e.Point != new Position { })
                {
                    LocationCode cordinates = new LocationCode { latitude = e.Point.Latitude, longitude = e.Point.Longitude };
                    GeneratePin(cordinates);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Pins the device position if LocationService returns one; a null result leaves the map
        /// unchanged. The loading dialog is hidden in finally on every path.
        /// </summary>
        private async Task GetCurrentLocation()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var location = await LocationService.GetCurrentLocation();
                if (location != null)
                {
                    LocationCode cordinate = new LocationCode { latitude = location.Latitude, longitude = location.Longitude };
                    GeneratePin(cordinate);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Fallback view used when geocoding finds nothing or fails. It centres on a fixed position
        /// with a 10 km radius and places no pin, so pinLocation keeps its previous value.
        /// </summary>
        private void InitDefaultMapCordinates()
        {
            Maps.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(6.9224764, 79.8770562), Distance.FromMeters(10000)), true);
        }

        /// <summary>
        /// Replaces any existing pin, so the map holds at most one, then zooms to it at 500 m and
        /// records it. The pin is draggable so that PinDragEnd can report moves. Its caption is the
        /// delivery label, or "Home" when none is set. A null argument does nothing.
        /// </summary>
        private void GeneratePin(LocationCode cordinates)
        {
            try
            {
                if (cordinates != null)
                {
                    if (Maps.Pins.Any())
                    {
                        Maps.Pins.Clear();
                    }
                    Pin pin = new Pin
                    {
                        Type = PinType.Generic,
                        Label = string.IsNullOrEmpty(deliveryLabel) ? "Home" : deliveryLabel,
                        Address = string.Empty,
                        Position = new Position(cordinates.latitude, cordinates.longitude),
                        Rotation = 30f,
                        Tag = "id",
                        IsDraggable = true
                    };
                    Maps.Pins.Add(pin);
                    Maps.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(500)), true);

                    UpdateGeoCode(cordinates);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Stores the object itself, not a copy. NextButtonTapped copies its latitude and longitude
        /// into a new LocationCode when saving.
        /// </summary>
        public void UpdateGeoCode(LocationCode locationCode)
        {
            pinLocation = locationCode;
        }

        private async Task BackTapped()
        {
            await NavigationService.PopAsync(true);
        }

        /// <summary>
        /// Writes the pinned point into NavigationData.DeliveryDetails and posts it to the
        /// delivery-address API. On success, the sender decides what follows. A non-success HTTP
        /// status shows nothing, and an unsuccessful result shows the server's error.
        /// </summary>
        private async Task NextButtonTapped()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);

                NavigationData.DeliveryDetails.attributes.location = new LocationCode
                {
                    latitude = pinLocation.latitude,
                    longitude = pinLocation.longitude
                };

                HttpResponseMessage response = await ApiManager.DeliveryAddress(NavigationData.DeliveryDetails);
                if (response.IsSuccessStatusCode)
                {
                    DelivaryResponse _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<DelivaryResponse>(response);
                    if (_responseMessage.isSuccess)
                    {
                        if (NavigationData != null)
                        {

                            // Both setup senders and SetupDeliveryMap take the same route. They
                            // show an alert, open the thank-you page, then write the delivery
                            // settings: first-time flag off, delivery chosen, pickup off, and the
                            // address id and isMe from the response.
                            if (NavigationData.NavData.SenderView == NavigationSender.SetupDeliveryInfo || NavigationData.NavData.SenderView == NavigationSender.ChangeDeliveryAddAddress)
                            {
                                await DialogService.ShowAlertAsync("Successfully update your geo location", "Message", "OK");
                                await NavigationService.NavigateToAsync<ThankyouStratShopingViewModel>();
                                // These settings are written only after the navigation has been
                                // awaited.
                                Helpers.Settings.Settings.firstTimeFlag = false;
                                Helpers.Settings.Settings.deliveryOptionFlag = "Delivery";
                                Helpers.Settings.Settings.deliveryAddressIdFlag = _responseMessage.result.deliveryAddressId;
                                Helpers.Settings.Settings.deliveryAddressIsMe = _responseMessage.result.isMe;
                                Helpers.Settings.Settings.pickupFlag = false;

                            }
                            else if (NavigationData.NavData.SenderView == NavigationSender.SetupDeliveryMap)
                            {
                                await DialogService.ShowAlertAsync("Successfully update your geo location", "Message", "OK");
                                await NavigationService.NavigateToAsync<ThankyouStratShopingViewModel>();
                                Helpers.Settings.Settings.firstTimeFlag = false;
                                Helpers.Settings.Settings.deliveryOptionFlag = "Delivery";
                                Helpers.Settings.Settings.deliveryAddressIdFlag = _responseMessage.result.deliveryAddressId;
                                Helpers.Settings.Settings.deliveryAddressIsMe = _responseMessage.result.isMe;
                                Helpers.Settings.Settings.pickupFlag = false;
                            }
                            else if (NavigationData.NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                            {
                                await DialogService.ShowAlertAsync("Successfully update your geo location", "Message", "OK");
                                // Edit flow: isMe picks which details page, own or recipient, is
                                // removed from the stack before SuccessCallback runs and the map
                                // page pops. This branch writes no settings.
                                if (NavigationData.DeliveryDetails.attributes.isMe)
                                {
                                    // When the shopping cart page is in the stack, the flow goes
                                    // to the thank-you page instead and returns before the
                                    // callback and the pop.
                                    if (await NavigationService.IsPageAvailableInStack(typeof(ShoppingCartPage)))
                                    {
                                        await NavigationService.NavigateToAsync<ThankyouStratShopingViewModel>();
                                        return;
                                    }

                                    await NavigationService.RemovePageFromNavigationStack(typeof(SetupDeliveryInfoDetailPage));
                                    NavigationData.NavData.SuccessCallback?.Invoke();
                                    await NavigationService.PopAsync(true);
                                }
                                else
                                {
                                    if (await NavigationService.IsPageAvailableInStack(typeof(ShoppingCartPage)))
                                    {
                                        await NavigationService.NavigateToAsync<ThankyouStratShopingViewModel>();
                                        return;
                                    }

                                    await NavigationService.RemovePageFromNavigationStack(typeof(SetupDeliveryInfoDetailRecipientPage));
                                    NavigationData.NavData.SuccessCallback?.Invoke();
                                    await NavigationService.PopAsync(true);
                                }
                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(_responseMessage.error.Message, "Message", "OK");
                    }
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
                wasPressed = false;
            }
        }

        /// <summary>
        /// Geocodes NavigationData.Address and pins the first result. When nothing comes back or a
        /// call throws, the map falls back to the default region with no pin. The loading dialog is
        /// hidden in finally.
        /// </summary>
        private async Task GetLocationByAddress()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                string Address = NavigationData.Address;
                var addressParam = new Dictionary<string, string>();
                addressParam.Add("address", Address);
                GeoLocation deliveryAddressDetails = await GetLocationCoordinatesByAddress(addressParam);
                if (deliveryAddressDetails != null && deliveryAddressDetails.results.Any())
                {
                    double latitude = deliveryAddressDetails.results.First().geometry.location.lat;
                    double longitude = deliveryAddressDetails.results.First().geometry.location.lng;
                    LocationCode cordinate = new LocationCode
                    {
                        latitude = latitude,
                        longitude = longitude
                    };
                    GeneratePin(cordinate);
                }
                else
                {
                    InitDefaultMapCordinates();
                }
            }
            catch (Exception ex)
            {
                InitDefaultMapCordinates();
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Builds the geocoding query from the given parameters plus a key entry, calls the
        /// geocode/json path under the configured maps base URL, and deserializes the JSON. A
        /// non-success status returns the GeoLocation created at the start rather than null.
        /// </summary>
        private async Task<GeoLocation> GetLocationCoordinatesByAddress(Dictionary<string, string> urlParams)
        {
            GeoLocation deliveryAddressDetails = new GeoLocation();
            // This adds to the caller's dictionary. Passing the same dictionary again would make
            // Add throw on the duplicate key.
            urlParams.Add("key", "YOUR_GOOGLE_MAPS_API_KEY");
            using (HttpClient client = new HttpClient())
            {
                // FormUrlEncodedContent is used only to URL-encode the pairs into a query string.
                // For example, address "12 Main St" becomes "address=12+Main+St", followed by the
                // key pair.
                var content = new FormUrlEncodedContent(urlParams);
                var responseString = await content.ReadAsStringAsync();
                var url = "geocode/json?" + responseString;
                client.BaseAddress = new Uri(RentenorApiConfig.MapsApiUrl);
                // ResponseHeadersRead returns once the headers arrive; the body is read below, and
                // only on success.
                HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);

                if (response.IsSuccessStatusCode)
                {
                    var jsonCompletedStringResponse = await response.Content.ReadAsStringAsync();
                    deliveryAddressDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<GeoLocation>(jsonCompletedStringResponse);
                }
            }
            return deliveryAddressDetails;
        }
    }
}
