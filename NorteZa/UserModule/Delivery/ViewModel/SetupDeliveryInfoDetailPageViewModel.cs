/*
 * Backs a delivery-address form: it loads country, city and suburb reference lists from the API,
 * prefills the form from navigation data, checks the fields and passes a create-or-save request on
 * to the map page. Initialize stores the navigation data, loads the country and city lists, then
 * calls SetData, which chooses the title, button text and prefilled values from SenderView. Picker
 * selections (country1, city1, suburb1) copy their names into the text properties, and those
 * setters raise the matching Is*Visible flags for empty or short input. The next command checks
 * every field again, builds DeliveryAttributes and a CreateDeliveryRequestModel, and navigates to
 * MapPageViewModel with them and a one-line address.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.LMDModule.ViewModel;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using NorteZa.UserModule.Delivery.Model;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    public class SetupDeliveryInfoDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in Initialize and read by SetData, the default-address setter, both request
        /// builders and the city and suburb loaders. Those loaders read SenderView without a null
        /// check, so Initialize must run before them.
        /// </summary>
        private SetupDeliverNavigationData NavData;
        private string _country;
        private string _city;
        private string _suburb;
        private string _streetName;
        private string _houseNo;
        private string _label;
        private string _deliveryInstructions;
        private string _pageTitle;
        private string _actionButtonText;
        private bool _isCountryVisible;
        private bool _isCityVisible;
        private bool _isSuburbVisible;
        private bool _isStreetNameVisible;
        private bool _isHouseNoVisible;
        private bool _isLabelVisible;
        /// <summary>
        /// Re-entry guard for NextButtonTapped. It is set before any await, so a second tap while
        /// the first is still running returns at once. It is cleared in the finally block.
        /// </summary>
        bool wasPressed;
        /// <summary>
        /// Assigned from NavData in SetData for the Profile and ChangeDeliveryEditAddress senders.
        /// </summary>
        DeliveryAttributes DefaultDeliveryAddress;
        /// <summary>
        /// Reference lists bound to the pickers. Each load replaces the whole collection instead of
        /// filling the existing one, so the setter raises a change for the new instance.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _countryList;
        private ObservableCollection<ReferenceDataResult> _cityList;
        private ObservableCollection<ReferenceDataResult> _suburbList;
        /// <summary>
        /// Current picker selections. Their ids go into the request, and their names are copied
        /// into Country, City and Suburb.
        /// </summary>
        private ReferenceDataResult _country1;
        private ReferenceDataResult _city1;
        private ReferenceDataResult _suburb1;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Hold the inverse of the selected city's and suburb's isActive. While either is true,
        /// ValidateFields returns false.
        /// </summary>
        private bool _isCityActive;
        private bool _isSuburbActive;

        #region Properties

        /// <summary>
        /// Starts enabled. SetData disables it when an edited address is already the default.
        /// </summary>
        private bool _isDefaultCheckBoxEnabled = true;
        public bool IsDefaultCheckBoxEnabled
        {
            get
            {
                return _isDefaultCheckBoxEnabled;
            }
            set
            {
                if (_isDefaultCheckBoxEnabled != value)
                {
                    _isDefaultCheckBoxEnabled = value;
                    OnPropertyChanged(nameof(IsDefaultCheckBoxEnabled));
                }
            }
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (_pageTitle != value)
                {
                    _pageTitle = value;
                    OnPropertyChanged(nameof(PageTitle));
                }
            }
        }

        public string ActionButtonText
        {
            get
            {
                return _actionButtonText;
            }
            set
            {
                if (_actionButtonText != value)
                {
                    _actionButtonText = value;
                    OnPropertyChanged(nameof(ActionButtonText));
                }
            }
        }

        /// <summary>
        /// The flag follows emptiness exactly: null or "" sets IsCountryVisible to true, any text
        /// sets it to false. It is updated only when the value actually changes.
        /// </summary>
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged(nameof(Country));

                    if (!string.IsNullOrEmpty(_country))
                    {
                        IsCountryVisible = false;
                    }
                    else
                    {
                        IsCountryVisible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Same rule as Country: IsCityVisible is true only while City is null or empty.
        /// </summary>
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged(nameof(City));

                    if (!string.IsNullOrEmpty(_city))
                    {
                        IsCityVisible = false;
                    }
                    else
                    {
                        IsCityVisible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Same rule as Country. The suburb1 setter assigns null here when the selection is
        /// cleared, which sets IsSuburbVisible to true.
        /// </summary>
        public string Suburb
        {
            get
            {
                return _suburb;
            }
            set
            {
                if (_suburb != value)
                {
                    _suburb = value;
                    OnPropertyChanged(nameof(Suburb));

                    if (!string.IsNullOrEmpty(_suburb))
                    {
                        IsSuburbVisible = false;
                    }
                    else
                    {
                        IsSuburbVisible = true;
                    }
                }
            }
        }

        public string StreetName
        {
            get
            {
                return _streetName;
            }
            set
            {
                if (_streetName != value)
                {
                    _streetName = value;
                    OnPropertyChanged(nameof(StreetName));

                    // Under lifted comparison, null < 4 is false, so a null street sets the flag
                    // to false here. ValidateFields checks again with IsNullOrEmpty and flags
                    // null. Example: "Elm" (3) sets the flag to true; "Main" (4) sets it to false.
                    try
                    {
                        if (_streetName?.Length < 4)
                        {
                            IsStreetNameVisible = true;
                        }
                        else
                        {
                            IsStreetNameVisible = false;
                        }
                    }
                    catch (Exception exception)
                    {
                        TrackError(exception);
                    }
                }
            }
        }
        public string HouseNo
        {
            get
            {
                return _houseNo;
            }
            set
            {
                if (_houseNo != value)
                {
                    _houseNo = value;
                    OnPropertyChanged(nameof(HouseNo));

                    // For null, null > 0 is false, so the else branch sets the flag to true. Any
                    // value of at least one character clears it.
                    try
                    {
                        if (_houseNo?.Length > 0)
                        {
                            IsHouseNoVisible = false;
                        }
                        else
                        {
                            IsHouseNoVisible = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        TrackError(exception);
                    }
                }
            }
        }
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged(nameof(Label));

                    // Same four-character rule as StreetName. A label of length 0–3 sets the flag,
                    // and null leaves it false until ValidateFields runs.
                    try
                    {
                        if (_label?.Length < 4)
                        {
                            IsLabelVisible = true;
                        }
                        else
                        {
                            IsLabelVisible = false;
                        }
                    }
                    catch (Exception exception)
                    {
                        TrackError(exception);
                    }
                }
            }
        }
        public string DeliveryInstructions
        {
            get
            {
                return _deliveryInstructions;
            }
            set
            {
                if (_deliveryInstructions != value)
                {
                    _deliveryInstructions = value;
                    OnPropertyChanged(nameof(DeliveryInstructions));

                    // Length is read without a null check. A null value throws inside the try, the
                    // error is tracked, and the counter keeps its previous text. Example: "Ring
                    // bell" sets the counter to "9".
                    try
                    {
                        if (_deliveryInstructions.Length > 0)
                        {
                            IsDeliveryInstructionsCurrentCount = _deliveryInstructions.Length.ToString();
                        }
                        else
                        {
                            IsDeliveryInstructionsCurrentCount = "0";
                        }
                    }
                    catch (Exception exception)
                    {
                        TrackError(exception);
                    }
                }
            }
        }

        private bool _isDefaultAddress = true;
        public bool IsDefaultAddress
        {
            get
            {
                return _isDefaultAddress;
            }
            // Writes made while NavData is still null are dropped, and the field keeps its initial
            // true. For the SetupDeliveryInfo sender the value is forced to true whatever is
            // passed, so the box cannot be unticked on that flow.
            set
            {
                if (NavData != null)
                {
                    if (NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                    {
                        _isDefaultAddress = true;
                        OnPropertyChanged(nameof(IsDefaultAddress));
                    }
                    else
                    {
                        _isDefaultAddress = value;
                        OnPropertyChanged(nameof(IsDefaultAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Character count of DeliveryInstructions as text. It starts at "0" and is only updated by
        /// that property's setter.
        /// </summary>
        private string _isDeliveryInstructionsCurrentCount = "0";
        public string IsDeliveryInstructionsCurrentCount
        {
            get
            {
                return _isDeliveryInstructionsCurrentCount;
            }
            set
            {
                _isDeliveryInstructionsCurrentCount = value;
                OnPropertyChanged(nameof(IsDeliveryInstructionsCurrentCount));
            }
        }

        public bool IsCountryVisible
        {
            get
            {
                return _isCountryVisible;
            }
            set
            {
                _isCountryVisible = value;
                OnPropertyChanged(nameof(IsCountryVisible));
            }
        }
        public bool IsCityVisible
        {
            get
            {
                return _isCityVisible;
            }
            set
            {
                _isCityVisible = value;
                OnPropertyChanged(nameof(IsCityVisible));
            }
        }
        public bool IsSuburbVisible
        {
            get
            {
                return _isSuburbVisible;
            }
            set
            {
                _isSuburbVisible = value;
                OnPropertyChanged(nameof(IsSuburbVisible));
            }
        }
        public bool IsStreetNameVisible
        {
            get
            {
                return _isStreetNameVisible;
            }
            set
            {
                _isStreetNameVisible = value;
                OnPropertyChanged(nameof(IsStreetNameVisible));
            }
        }

        public bool IsHouseNoVisible
        {
            get
            {
                return _isHouseNoVisible;
            }
            set
            {
                _isHouseNoVisible = value;
                OnPropertyChanged(nameof(IsHouseNoVisible));
            }
        }

        public bool IsLabelVisible
        {
            get
            {
                return _isLabelVisible;
            }
            set
            {
                _isLabelVisible = value;
                OnPropertyChanged(nameof(IsLabelVisible));
            }
        }

        /// <summary>
        /// Replaced wholesale by loadCountryListAsync on a successful response, and stays null
        /// until then.
        /// </summary>
        public ObservableCollection<ReferenceDataResult> countryList
        {
            get
            {
                return _countryList;
            }
            set
            {
                _countryList = value;
                OnPropertyChanged(nameof(countryList));
            }
        }

        /// <summary>
        /// Filled by loadCityListAsync. The request has an empty parentId, so the list is not
        /// narrowed by the selected country.
        /// </summary>
        public ObservableCollection<ReferenceDataResult> cityList
        {
            get
            {
                return _cityList;
            }
            set
            {
                _cityList = value;
                OnPropertyChanged(nameof(cityList));
            }
        }
        /// <summary>
        /// Filled by loadSuburbListAsync for the city currently held in city1.
        /// </summary>
        public ObservableCollection<ReferenceDataResult> suburbList
        {
            get
            {
                return _suburbList;
            }
            set
            {
                _suburbList = value;
                OnPropertyChanged(nameof(suburbList));
            }
        }
        /// <summary>
        /// Reads name from the new value directly, so assigning null here throws. Only non-null
        /// items from countryList are assigned in the shown code.
        /// </summary>
        public ReferenceDataResult country1
        {
            get { return _country1; }
            set
            {
                if (_country1 != value)
                {
                    _country1 = value;
                    Country = _country1.name;
                    OnPropertyChanged(nameof(country1));
                }
            }
        }
        /// <summary>
        /// Changing the city clears suburb1, so a suburb from the previous city cannot remain
        /// selected. The suburb list itself is not reloaded here; that is done by
        /// SelectBySelection_BehaviorSuburb or by SetData. Like country1, a null city would throw
        /// on name.
        /// </summary>
        public ReferenceDataResult city1
        {
            get { return _city1; }
            set
            {
                if (_city1 != value)
                {
                    _city1 = value;
                    City = _city1.name;
                    IsCityActive = !_city1.isActive;
                    OnPropertyChanged(nameof(city1));
                    // Going through the suburb1 setter also empties Suburb and resets
                    // IsSuburbActive to false. That raises IsSuburbVisible until a new suburb is
                    // picked.
                    suburb1 = null;
                    OnPropertyChanged(nameof(suburb1));
                }
            }
        }

        /// <summary>
        /// This is the only selection setter with a null branch, because city1 clears it on every
        /// city change.
        /// </summary>
        public ReferenceDataResult suburb1
        {
            get { return _suburb1; }
            set
            {
                if (_suburb1 != value)
                {
                    _suburb1 = value;
                    OnPropertyChanged(nameof(suburb1));
                    if (_suburb1 != null)
                    {
                        Suburb = suburb1.name;
                        IsSuburbActive = !suburb1.isActive;
                    }
                    else
                    {
                        Suburb = null;
                        IsSuburbActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Default true and opacity 1. SetData sets them to false and 0.3 when an edited address
        /// arrives with isLocationActive false.
        /// </summary>
        private bool _isLocationActive = true;

        public bool IsLocationActive
        {
            get
            {
                return _isLocationActive;
            }
            set
            {
                _isLocationActive = value;
                OnPropertyChanged(nameof(IsLocationActive));
            }
        }
        private double _PickerOpacity = 1;
        public double PickerOpacity
        {
            get
            {
                return _PickerOpacity;
            }
            set
            {
                _PickerOpacity = value;
                OnPropertyChanged(nameof(PickerOpacity));
            }
        }

        public bool IsCityActive
        {
            get
            {
                return _isCityActive;
            }
            set
            {
                _isCityActive = value;
                OnPropertyChanged(nameof(IsCityActive));
            }
        }

        public bool IsSuburbActive
        {
            get
            {
                return _isSuburbActive;
            }
            set
            {
                _isSuburbActive = value;
                OnPropertyChanged(nameof(IsSuburbActive));
            }
        }

        public ICommand ICommandNextButtonTapped { get; set; }
        #endregion

        /// <summary>
        /// The command is created once here. Because its async lambda awaits NextButtonTapped,
        /// exceptions there are handled inside that method's own catch.
        /// </summary>
        public SetupDeliveryInfoDetailPageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ICommandNextButtonTapped = new Command(async () => await NextButtonTapped());
            this.ApiResponseDeserializer = _apiResponseDeserializer;
        }

        /// <summary>
        /// Maps form state to the API attributes: HouseNo goes to address1, StreetName to address2,
        /// and the unused address and contact fields are sent as "". country1, city1 and suburb1
        /// must be selected, or the id reads throw. Any exception is tracked and rethrown to
        /// NextButtonTapped.
        /// </summary>
        private DeliveryAttributes GetDeilveryAttributesRequest()
        {
            try
            {
                var attributes = new DeliveryAttributes();
                attributes.deliveryAddressId = "";
                attributes.countryId = country1.id;
                attributes.provinceId = "";
                attributes.cityId = city1.id;
                attributes.suburbId = suburb1.id;
                attributes.address1 = HouseNo;
                attributes.address2 = StreetName;
                attributes.address3 = "";
                attributes.address4 = "";
                attributes.address5 = "";
                attributes.label = Label;
                attributes.recepientName = "";
                attributes.contactNo = "";
                attributes.deliveryInstructions = DeliveryInstructions;
                attributes.isMe = true;
                attributes.isDefault = IsDefaultAddress;


                //Enter deliveryAddressId if coming from  ChangeDelivery or Orders->RePlaceOrder
                if(NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    // For an edit, the existing address id is always copied, even when it is null,
                    // so the request refers to the stored address. The as-cast yields null if
                    // Params is not DeliveryAttributes, and the next line would then throw.
                    if (NavData != null && NavData.Params != null)
                    {
                        var addresssParams = NavData.Params as DeliveryAttributes;
                        attributes.deliveryAddressId = addresssParams.deliveryAddressId;
                    }
                }//SetupDeliveryInfo is shared from ChangeDeliveryAddress and RepaceOrders. So we need to decide it's for what,
                else if(NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                {
                    // For the SetupDeliveryInfo flow, the id is copied only when one exists;
                    // otherwise it stays "".
                    if (NavData != null && NavData.Params != null)
                    {
                        var addresssParams = NavData.Params as DeliveryAttributes;
                        if (addresssParams.deliveryAddressId != null)
                        {
                            attributes.deliveryAddressId = addresssParams.deliveryAddressId;
                        }
                    }
                }

                return attributes;
            }
            catch (Exception ex)
            {
                TrackError(ex);

                throw ex;
            }
        }

        /// <summary>
        /// Chooses the action from the sender: SetupDeliveryInfo uses the add action, and Profile
        /// or ChangeDeliveryEditAddress use the save action. Any other sender leaves action unset.
        /// When NavData is null, an empty model with no attributes or client fields is returned.
        /// </summary>
        private CreateDeliveryRequestModel GetCreateDeliveryRequest(DeliveryAttributes attr)
        {
            try
            {
                var createReq = new CreateDeliveryRequestModel();

                if (NavData != null)
                {
                    createReq.attributes = attr;
                    createReq.clientId = Constants.CLIENT_ID;
                    createReq.deviceId = Constants.DEVICE_ID;
                    createReq.deviceType = Constants.DEVICE_TYPE;

                    if (NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                    {
                        createReq.action = Constants.DELIVARY_ADDRESS_ADD;
                    }
                    else if (NavData.SenderView == NavigationSender.Profile || NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                    {
                        createReq.action = Constants.DELIVARY_ADDRESS_SAVE;
                    }
                }
                return createReq;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Runs from ICommandNextButtonTapped. When validation fails, it only leaves the updated
        /// flags for the UI to show. On success it navigates on to the map page with the request,
        /// the navigation data and an address string.
        /// </summary>
        async Task NextButtonTapped()
        {
            if (wasPressed) return;
            wasPressed = true;

            try
            {
                if (ValidateFields())
                {
                    DeliveryAttributes attr = GetDeilveryAttributesRequest();

                    var createReqModel = GetCreateDeliveryRequest(attr);

                    // The suburb is left out. Example: HouseNo "12", StreetName "Main Road", City
                    // "Springs", Country "Land" give "12 Main Road Springs Land".
                    var address = HouseNo + " " + StreetName + " " + City + " " + Country;



                    await NavigationService.NavigateToAsync<MapPageViewModel>(new MapPageNavData { DeliveryDetails = createReqModel, NavData = NavData, Address = address });
                }
            }
            catch (Exception e)
            {
                // Hides any loading dialog still showing when building the request or navigating
                // throws.
                DialogService.HideLoading();
                TrackError(e);
            }
            finally
            {
                wasPressed = false;
            }
        }

        /// <summary>
        /// Recomputes all six field flags from the current values, then adds the two
        /// inactive-selection flags. Rules: street and label need at least 4 characters, house
        /// number at least 1, and country, city and suburb must be non-empty. Example: street "Elm"
        /// sets IsStreetNameVisible and the result is false.
        /// </summary>
        private bool ValidateFields()
        {
            try
            {
                bool isValid = true;


                if (!string.IsNullOrEmpty(StreetName) && StreetName.Length > 3)
                {
                    IsStreetNameVisible = false;
                }
                else
                {
                    IsStreetNameVisible = true;
                }
                if (!string.IsNullOrEmpty(HouseNo) && HouseNo.Length > 0)
                {
                    IsHouseNoVisible = false;
                }
                else
                {
                    IsHouseNoVisible = true;
                }
                if (!string.IsNullOrEmpty(Label) && Label.Length > 3)
                {
                    IsLabelVisible = false;
                }
                else
                {
                    IsLabelVisible = true;
                }
                if (!string.IsNullOrEmpty(Country))
                {
                    IsCountryVisible = false;
                }
                else
                {
                    IsCountryVisible = true;
                }
                if (!string.IsNullOrEmpty(City))
                {
                    IsCityVisible = false;
                }
                else
                {
                    IsCityVisible = true;
                }
                if (!string.IsNullOrEmpty(Suburb))
                {
                    IsSuburbVisible = false;
                }
                else
                {
                    IsSuburbVisible = true;
                }


                // All eight flags must be false. A city or suburb whose isActive is false fails
                // validation even when every text field is filled.
                if (!IsStreetNameVisible && !IsHouseNoVisible && !IsLabelVisible && !IsCountryVisible && !IsCityVisible && !IsSuburbVisible && !IsSuburbActive && !IsCityActive)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }


                return isValid;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }


        /// <summary>
        /// Thin async wrappers so the selection commands below can await the list loads.
        /// </summary>
        public async Task callforCities()
        {
            await loadCityListAsync();
        }

        public async Task callforSuburubs()
        {
            await loadSuburbListAsync();
        }

        /// <summary>
        /// Each read of this property returns a new Command that reloads the full city list.
        /// </summary>
        public ICommand SelectBySelection_BehaviorCities
        {
            get
            {
                return new Command(async () => await callforCities());


            }

        }
        /// <summary>
        /// Each read returns a new Command that reloads suburbs for the current city1. It must run
        /// after a city is selected, because the request uses city1.id.
        /// </summary>
        public ICommand SelectBySelection_BehaviorSuburb
        {
            get
            {
                return new Command(async () => await callforSuburubs());

            }

        }



        /// <summary>
        /// Shows the loading dialog, requests the country reference data with an empty parent, and
        /// on success replaces countryList. A failed isSuccess shows the returned error in an
        /// alert. A non-success HTTP status only hides the dialog and leaves the list unchanged. An
        /// exception hides the dialog and is tracked.
        /// </summary>
        public async Task loadCountryListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);


                var req = new ReferenceDataRequest();
                req.type = Constants.REF_COUNTRY;
                req.parentId = "";
                req.deliveryAddressId = "";
                req.storeId = "";
                req.clientId = Constants.CLIENT_ID;
                req.deviceId = Constants.DEVICE_ID;
                req.deviceType = Constants.DEVICE_TYPE;

                var jsonSendString = JsonConvert.SerializeObject(req);

                HttpResponseMessage UracDetailsResponseMessage = await ApiManager.GetReferenceData(req);
                if (UracDetailsResponseMessage.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    CityResponseModel authResp = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(UracDetailsResponseMessage);
                    if (authResp.isSuccess)
                    {
                        countryList = new ObservableCollection<ReferenceDataResult>(authResp.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(authResp.Error.Message, "Message", "OK");
                    }
                    return;
                }
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Same flow as the country load, but for cities. The request also sends isActive: false
        /// for the ChangeDeliveryEditAddress sender and true for every other sender.
        /// </summary>
        public async Task loadCityListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);


                var req = new ReferenceDataRequest();
                req.type = Constants.REF_CITY;
                req.parentId = "";
                req.deliveryAddressId = "";
                req.storeId = "";
                req.clientId = Constants.CLIENT_ID;
                req.deviceId = Constants.DEVICE_ID;
                req.deviceType = Constants.DEVICE_TYPE;
                // NavData must be non-null here. If it is null, the exception is caught below, the
                // dialog is hidden and the city list stays unchanged.
                if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    req.isActive = false;
                }
                else
                {
                    req.isActive = true;
                }

                var jsonSendString = JsonConvert.SerializeObject(req);


                HttpResponseMessage UracDetailsResponseMessage = await ApiManager.GetReferenceData(req);
                if (UracDetailsResponseMessage.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    CityResponseModel authResp = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(UracDetailsResponseMessage);
                    if (authResp.isSuccess)
                    {
                        cityList = new ObservableCollection<ReferenceDataResult>(authResp.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(authResp.Error.Message, "Message", "OK");
                    }
                    return;
                }
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }


        /// <summary>
        /// Same flow as the city load, but the parent is the selected city, so only that city's
        /// suburbs are requested.
        /// </summary>
        public async Task loadSuburbListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);


                var req = new ReferenceDataRequest();
                req.type = Constants.REF_SUBURB;
                // When city1 is null this throws, and the catch hides the dialog and tracks the
                // error, leaving suburbList as it was.
                req.parentId = city1.id;
                req.deliveryAddressId = "";
                req.storeId = "";
                req.clientId = Constants.CLIENT_ID;
                req.deviceId = Constants.DEVICE_ID;
                req.deviceType = Constants.DEVICE_TYPE;
                if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    req.isActive = false;
                }
                else
                {
                    req.isActive = true;
                }

                var jsonSendString = JsonConvert.SerializeObject(req);


                HttpResponseMessage UracDetailsResponseMessage = await ApiManager.GetReferenceData(req);
                if (UracDetailsResponseMessage.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    CityResponseModel authResp = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(UracDetailsResponseMessage);
                    if (authResp.isSuccess)
                    {
                        suburbList = new ObservableCollection<ReferenceDataResult>(authResp.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(authResp.Error.Message, "Message", "OK");
                    }
                    return;
                }
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// The explicit cast throws for any object that is not SetupDeliverNavigationData; the
        /// error is tracked and nothing is loaded. Countries and cities load before SetData because
        /// SetData looks up the prefilled ids in those lists. With null data, no lists load and
        /// SetData sets nothing.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                SetupDeliverNavigationData navData = (SetupDeliverNavigationData)navigationData;
                NavData = navData;
                if (navData != null)
                {
                    await loadCountryListAsync();
                    await loadCityListAsync();

                }
                await SetData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Sets up the form per sender. SetupDeliveryInfo and ChangeDeliveryEditAddress prefill
        /// from Params, Profile starts an empty new address, and any other sender changes nothing.
        /// An exception stops prefilling partway, leaving the fields set so far.
        /// </summary>
        private async Task SetData()
        {
            try
            {
                if (NavData != null)
                {
                    if (NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                    {
                        PageTitle = "Delivery";
                        ActionButtonText = "Next";
                        if (NavData.Params != null)
                        {
                            var addressParams = NavData.Params as DeliveryAttributes;
                            if (addressParams.countryId != null && addressParams.countryId != string.Empty)
                            {
                                // countryList is read without a null check. If the country load
                                // failed, this throws and the catch ends prefilling.
                                var country = countryList.Where(c => c.id == addressParams.countryId).FirstOrDefault();
                                if (country != null)
                                {
                                    country1 = country;
                                }
                            }
                            if (addressParams.cityId != null && addressParams.cityId != string.Empty)
                            {
                                var city = cityList.Where(c => c.id == addressParams.cityId).FirstOrDefault();
                                if (city != null)
                                {
                                    // The city must be set before the suburb lookup: the city1
                                    // setter clears suburb1, and loadSuburbListAsync needs
                                    // city1.id.
                                    city1 = city;
                                }
                            }
                            if (addressParams.suburbId != null && addressParams.suburbId != string.Empty)
                            {
                                // Suburbs are loaded only now, for the city just selected. The
                                // null-conditional read covers a load that failed before any list
                                // existed.
                                await loadSuburbListAsync();
                                var suburb = suburbList?.Where(c => c.id == addressParams.suburbId).FirstOrDefault();
                                if (suburb != null)
                                {
                                    suburb1 = suburb;
                                }
                            }
                            if (addressParams.address1 != null && addressParams.address1 != string.Empty)
                            {
                                HouseNo = addressParams.address1;
                            }
                            if (addressParams.address2 != null && addressParams.address2 != string.Empty)
                            {
                                StreetName = addressParams.address2;
                            }
                            if (addressParams.label != null && addressParams.label != string.Empty)
                            {
                                Label = addressParams.label;
                            }
                            if (addressParams.deliveryInstructions != null && addressParams.deliveryInstructions != string.Empty)
                            {
                                DeliveryInstructions = addressParams.deliveryInstructions;
                            }
                            // For this sender the IsDefaultAddress setter forces true, so a stored
                            // false still yields true.
                            if (addressParams.isDefault != null)
                            {
                                IsDefaultAddress = addressParams.isDefault.Value;
                            }
                        }
                        return;
                    }

                    // A new address from the profile starts as not default. Because NavData is
                    // already set, the setter accepts this false. Nothing is prefilled.
                    if (NavData.SenderView == NavigationSender.Profile)
                    {
                        IsDefaultAddress = false;
                        PageTitle = "Add New Address";
                        ActionButtonText = "Save";
                        DefaultDeliveryAddress = NavData.DefaultDeliveryAddress;
                        return;
                    }
                    if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                    {
                        PageTitle = "Save Address";
                        ActionButtonText = "Save";
                        DefaultDeliveryAddress = NavData.DefaultDeliveryAddress;
                        if (NavData.Params != null)
                        {
                            var addressParams = NavData.Params as DeliveryAttributes;

                            // Only an explicit false locks the location pickers and dims them to
                            // 0.3 opacity. Otherwise they keep their defaults.
                            if (addressParams.isLocationActive == false)
                            {
                                IsLocationActive = false;
                                PickerOpacity = 0.3;
                            }

                            // Same lookup order as the SetupDeliveryInfo branch: country, then
                            // city, then suburbs loaded for that city.
                            if (addressParams.countryId != null && addressParams.countryId != string.Empty)
                            {
                                var country = countryList.Where(c => c.id == addressParams.countryId).FirstOrDefault();
                                if (country != null)
                                {
                                    country1 = country;
                                }
                            }
                            if (addressParams.cityId != null && addressParams.cityId != string.Empty)
                            {
                                var city = cityList.Where(c => c.id == addressParams.cityId).FirstOrDefault();
                                if (city != null)
                                {
                                    city1 = city;
                                }
                            }
                            if (addressParams.suburbId != null && addressParams.suburbId != string.Empty)
                            {
                                await loadSuburbListAsync();
                                var suburb = suburbList?.Where(c => c.id == addressParams.suburbId).FirstOrDefault();
                                if (suburb != null)
                                {
                                    suburb1 = suburb;
                                }
                            }
                            if (addressParams.address1 != null && addressParams.address1 != string.Empty)
                            {
                                HouseNo = addressParams.address1;
                            }
                            if (addressParams.address2 != null && addressParams.address2 != string.Empty)
                            {
                                StreetName = addressParams.address2;
                            }
                            if (addressParams.label != null && addressParams.label != string.Empty)
                            {
                                Label = addressParams.label;
                            }
                            if (addressParams.deliveryInstructions != null && addressParams.deliveryInstructions != string.Empty)
                            {
                                DeliveryInstructions = addressParams.deliveryInstructions;
                            }
                            // Here the stored default flag is kept as is. An address that is
                            // already default also gets its checkbox disabled, so it cannot be
                            // unset from this page.
                            if (addressParams.isDefault != null)
                            {
                                IsDefaultAddress = addressParams.isDefault.Value;

                                if (addressParams.isDefault.Value == true)
                                {
                                    IsDefaultCheckBoxEnabled = false;
                                }
                                else
                                {
                                    IsDefaultCheckBoxEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }

}
