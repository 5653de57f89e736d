/*
 * Backs the recipient delivery-address form. It loads phone codes, countries and cities from the
 * reference-data API, fills the fields from an address passed in navigation data, checks them, and
 * hands a delivery request to the map page. Initialize stores the navigation data, runs the three
 * list loads in turn and then calls SetData, which matches saved ids against those lists and
 * assigns the selections. The suburb list is requested with the selected city's id as parent.
 * Setters keep each field's error flag in step as the user types, and ValidateFields works out
 * every flag again before NextButtonTapped builds the request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.PartialViews.Popups.CountryPickupPopups;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// The page binds to the properties here, each of which raises OnPropertyChanged. The three
    /// commands and the two picker behaviors drive loading, checking and navigation.
    /// NavData.SenderView sets the page text, the isActive filter on list requests, how
    /// IsDefaultAddress takes writes, and whether the request adds or saves an address.
    /// </summary>
    public class SetupDeliveryInfoDetailRecipientPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once by Initialize from the navigation argument. The city and suburb loaders read
        /// its SenderView without a null check, so it has to be set before they run.
        /// </summary>
        private SetupDeliverNavigationData NavData;

        private string _pageTitle;
        private string _actionButtonText;
        private DeliveryAttributes DefaultDeliveryAddress;

        #region Private Variables
        private bool _isDefaultCheckBoxEnabled = true;
        /// <summary>
        /// Starts true, so a flow in which SetData never assigns IsDefaultAddress keeps the box
        /// ticked. That happens in the setup or edit flow when no Params are passed.
        /// </summary>
        private bool _isDefaultAddress = true;
        /// <summary>
        /// Held as text so a counter label can bind to it directly. Only the DeliveryInstructions
        /// setter updates it.
        /// </summary>
        private string _isDeliveryInstructionsCurrentCount = "0";

        // Reference data objects
        private ObservableCollection<ReferenceDataResult> _countryList;
        /// <summary>
        /// The loaders replace these lists as a whole and never edit them in place. SetData looks
        /// saved ids up in them.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _cityList;
        private ObservableCollection<ReferenceDataResult> _suburbList;
        private ObservableCollection<ReferenceDataOpenModel> _phoneCodeList;
        /// <summary>
        /// The selected items behind the pickers. Their names feed the Country, City and Suburb
        /// text, and their ids go into the delivery request.
        /// </summary>
        private ReferenceDataResult _country1;
        private ReferenceDataResult _city1;
        private ReferenceDataResult _suburb1;

        #endregion

        #region reference data

        /// <summary>
        /// Country list
        /// </summary>
        public ObservableCollection<ReferenceDataResult> countryList
        {
            get { return _countryList; }
            set
            {
                // Swaps the whole collection and raises the change on every write, even when the
                // same instance is assigned again.
                _countryList = value;
                OnPropertyChanged(nameof(countryList));
            }
        }

        /// <summary>
        /// City list
        /// </summary>
        public ObservableCollection<ReferenceDataResult> cityList
        {
            get { return _cityList; }
            set
            {
                _cityList = value;
                OnPropertyChanged(nameof(cityList));
            }
        }

        /// <summary>
        /// Suburb reference data
        /// </summary>
        public ObservableCollection<ReferenceDataResult> suburbList
        {
            get { return _suburbList; }
            set
            {
                _suburbList = value;
                OnPropertyChanged(nameof(suburbList));
            }
        }

        /// <summary>
        /// Phone code list
        /// </summary>
        public ObservableCollection<ReferenceDataOpenModel> PhoneCodeList
        {
            get { return _phoneCodeList; }
            set
            {
                _phoneCodeList = value;
                // Raised with a literal name, which must match the property name or the binding
                // will not refresh.
                OnPropertyChanged("PhoneCodeList");
            }
        }

        /// <summary>
        /// Selected country
        /// </summary>
        public ReferenceDataResult country1
        {
            get { return _country1; }
            set
            {
                // A null selection throws when its name is read, so only real items may be
                // assigned.
                if (_country1 != value)
                {
                    _country1 = value;
                    // Copying the name into Country runs that setter, which clears
                    // IsCountryVisible once the name is not empty.
                    Country = _country1.name;
                    OnPropertyChanged("country1");
                }
            }
        }

        /// <summary>
        /// Selected city
        /// </summary>
        public ReferenceDataResult city1
        {
            get { return _city1; }
            set
            {
                // Picking a different city clears the suburb, since suburbs belong to one city;
                // the list is reloaded through SelectBySelection_BehaviorSuburb. The new value
                // must not be null, because its name is read right away.
                if (_city1 != value)
                {
                    _city1 = value;
                    City = _city1.name;
                    // Holds the inverse of the item's isActive. A city returned with isActive
                    // false sets this to true, and ValidateFields treats that as an error.
                    IsCityActive = !_city1.isActive;
                    OnPropertyChanged("city1");
                    // Assigning null runs the suburb setter's else branch. It blanks Suburb and so
                    // turns on IsSuburbVisible until a new suburb is picked.
                    suburb1 = null;
                    // Raised again so bindings refresh even when suburb1 was already null and the
                    // setter changed nothing.
                    OnPropertyChanged("suburb1");
                }
            }
        }

        /// <summary>
        /// Selected suburb
        /// </summary>
        public ReferenceDataResult suburb1
        {
            get { return _suburb1; }
            set
            {
                if (_suburb1 != value)
                {
                    _suburb1 = value;
                    OnPropertyChanged("suburb1");

                    // Null is allowed here because a city change clears the suburb; then the text
                    // and both suburb flags are reset.
                    if (_suburb1 != null)
                    {
                        // The Suburb setter then hides the suburb error, because the name is not
                        // empty.
                        Suburb = suburb1.name;
                        IsSuburbActive = !suburb1.isActive;
                    }
                    else
                    {
                        // Setting Suburb to null turns IsSuburbVisible on, so the suburb error
                        // shows after any change of city.
                        Suburb = null;
                        // Cleared so that an inactive suburb left from the previous city no longer
                        // blocks ValidateFields.
                        IsSuburbActive = false;
                    }
                }
            }
        }
        #endregion

        #region Entry

        public bool IsDefaultCheckBoxEnabled
        {
            set
            {
                if (_isDefaultCheckBoxEnabled != value)
                {
                    _isDefaultCheckBoxEnabled = value;
                    OnPropertyChanged(nameof(IsDefaultCheckBoxEnabled));
                }
            }

            get
            {
                return _isDefaultCheckBoxEnabled;
            }
        }

        /// <summary>
        /// SetData sets this to the title for the flow: Delivery, Add New Address or Save Address.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (_pageTitle != value)
                {
                    _pageTitle = value;
                    OnPropertyChanged(nameof(PageTitle));
                }
            }
        }

        /// <summary>
        /// NEXT in the first-time setup flow, and SAVE when adding or editing an address.
        /// </summary>
        public string ActionButtonText
        {
            get => _actionButtonText;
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
        /// For example, typing Ann sets the error and Anne clears it. A value of four spaces also
        /// clears it here, but it still fails ValidateFields, which rejects blank text.
        /// </summary>
        public string RecipientName
        {
            set
            {
                if (_recipientName != value)
                {
                    _recipientName = value;
                    OnPropertyChanged(nameof(RecipientName));
                    // The error shows while the name has fewer than 4 characters. A null name
                    // makes this comparison false, so the error is hidden until ValidateFields
                    // runs.
                    if (this._recipientName?.Length < 4)
                    {
                        IsRecipientNameVisible = true;
                    }
                    else
                    {
                        IsRecipientNameVisible = false;
                    }
                }
            }

            get
            {
                return _recipientName;
            }
        }


        /// <summary>
        /// Only the country1 setter writes Country, so this error flag follows whether a country
        /// with a name has been picked. An empty name shows the error.
        /// </summary>
        public string Country
        {
            set
            {
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged(nameof(Country));
                    if (!string.IsNullOrEmpty(this._country))
                    {
                        IsCountryVisible = false;
                    }
                    else
                    {
                        IsCountryVisible = true;
                    }
                }
            }

            get
            {
                return _country;
            }
        }

        /// <summary>
        /// Written only from the city1 setter, with the same rule as Country: empty text shows the
        /// error.
        /// </summary>
        public string City
        {
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged(nameof(City));
                    if (!string.IsNullOrEmpty(this._city))
                    {
                        IsCityVisible = false;
                    }
                    else
                    {
                        IsCityVisible = true;
                    }
                }
            }

            get
            {
                return _city;
            }
        }

        /// <summary>
        /// Written from the suburb1 setter, including null when the city changes, which shows the
        /// suburb error.
        /// </summary>
        public string Suburb
        {
            set
            {
                if (_suburb != value)
                {
                    _suburb = value;
                    OnPropertyChanged(nameof(Suburb));
                    if (!string.IsNullOrEmpty(this._suburb))
                    {
                        IsSuburbVisible = false;
                    }
                    else
                    {
                        IsSuburbVisible = true;
                    }
                }
            }

            get
            {
                return _suburb;
            }
        }

        public string StreetName
        {
            set
            {
                if (_streetName != value)
                {
                    _streetName = value;
                    // Error flag rule: an entry shorter than 4 characters shows the error. A null
                    // value compares false here, so clearing the field to null hides the error
                    // until ValidateFields runs.
                    OnPropertyChanged(nameof(StreetName));
                    if (this._streetName?.Length < 4)
                    {
                        IsStreetNameVisible = true;
                    }
                    else
                    {
                        IsStreetNameVisible = false;
                    }
                }
            }

            get
            {
                return _streetName;
            }
        }


        /// <summary>
        /// A house number of a single space passes this length check but fails ValidateFields,
        /// which rejects blank text.
        /// </summary>
        public string HouseNo
        {
            set
            {
                if (_houseNo != value)
                {
                    _houseNo = value;
                    OnPropertyChanged(nameof(HouseNo));
                    // A house number needs only one character, unlike the name, street and label,
                    // which need four.
                    if (this._houseNo?.Length > 0)
                    {
                        IsHouseNoVisible = false;
                    }
                    else
                    {
                        IsHouseNoVisible = true;
                    }
                }
            }

            get
            {
                return _houseNo;
            }
        }


        /// <summary>
        /// Uses the same four-character rule as the recipient name. Home clears the error and Hom
        /// shows it; null hides it, because the comparison is false.
        /// </summary>
        public string Label
        {
            set
            {
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged(nameof(Label));
                    if (this._label?.Length < 4)
                    {
                        IsLabelVisible = true;
                    }
                    else
                    {
                        IsLabelVisible = false;
                    }
                }
            }

            get
            {
                return _label;
            }
        }

        /// <summary>
        /// For example, Gate 4 sets the counter to 6.
        /// </summary>
        public string DeliveryInstructions
        {
            set
            {
                if (_deliveryInstructions != value)
                {
                    _deliveryInstructions = value;
                    OnPropertyChanged(nameof(DeliveryInstructions));
                    // The counter is shown as a string, so this stores the length as text, "0" for
                    // null or empty.
                    if (this._deliveryInstructions?.Length > 0)
                    {
                        IsDeliveryInstructionsCurrentCount = this._deliveryInstructions.Length.ToString();
                    }
                    else
                    {
                        IsDeliveryInstructionsCurrentCount = "0";
                    }
                }
            }

            get
            {
                return _deliveryInstructions;
            }
        }

        //set default address
        public bool IsDefaultAddress
        {
            // In the setup-delivery flow the value is fixed at true whatever is written. Other
            // flows take the value as given. With no NavData the write is dropped and no change is
            // raised.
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

            get
            {
                return _isDefaultAddress;
            }
        }

        /// <summary>
        /// Holds the character count of the instructions as text. Only the DeliveryInstructions
        /// setter writes it, and every write raises a change.
        /// </summary>
        public string IsDeliveryInstructionsCurrentCount
        {
            get => _isDeliveryInstructionsCurrentCount;
            set
            {
                _isDeliveryInstructionsCurrentCount = value;
                OnPropertyChanged(nameof(IsDeliveryInstructionsCurrentCount));
            }
        }

        #endregion

        #region Entry Focusing

        /// <summary>
        /// Each flag in this region that ends in Visible is true when that field's error message
        /// should show. The setters and ValidateFields write them, and every write raises a change
        /// even when the value is the same.
        /// </summary>
        public bool IsRecipientNameVisible
        {
            get => _isRecipientNameVisible;
            set
            {
                _isRecipientNameVisible = value;
                OnPropertyChanged(nameof(IsRecipientNameVisible));
            }
        }

        public bool IsContactNoVisible
        {
            get => _isContactNoVisible;
            set
            {
                _isContactNoVisible = value;
                OnPropertyChanged(nameof(IsContactNoVisible));
            }
        }

        public bool IsCountryVisible
        {
            get => _isCountryVisible;
            set
            {
                _isCountryVisible = value;
                OnPropertyChanged(nameof(IsCountryVisible));
            }
        }

        public bool IsCityVisible
        {
            get => _isCityVisible;
            set
            {
                _isCityVisible = value;
                OnPropertyChanged(nameof(IsCityVisible));
            }
        }

        public bool IsSuburbVisible
        {
            get => _isSuburbVisible;
            set
            {
                _isSuburbVisible = value;
                OnPropertyChanged(nameof(IsSuburbVisible));
            }
        }

        public bool IsStreetNameVisible
        {
            get => _isStreetNameVisible;
            set
            {
                _isStreetNameVisible = value;
                OnPropertyChanged(nameof(IsStreetNameVisible));
            }
        }

        public bool IsHouseNoVisible
        {
            get => _isHouseNoVisible;
            set
            {
                _isHouseNoVisible = value;
                OnPropertyChanged(nameof(IsHouseNoVisible));
            }
        }

        public bool IsLabelVisible
        {
            get => _isLabelVisible;
            set
            {
                _isLabelVisible = value;
                OnPropertyChanged(nameof(IsLabelVisible));
            }
        }

        /// <summary>
        /// Is location active
        /// </summary>
        public bool IsLocationActive
        {
            // SetData sets this to false, with PickerOpacity at 0.3, when the passed address has
            // isLocationActive false. Nothing in this class sets them back.
            get => _isLocationActive;
            set
            {
                _isLocationActive = value;
                OnPropertyChanged(nameof(IsLocationActive));
            }
        }

        /// <summary>
        /// Picker opacity
        /// </summary>
        public double PickerOpacity
        {
            get => _PickerOpacity;
            set
            {
                _PickerOpacity = value;
                OnPropertyChanged(nameof(PickerOpacity));
            }
        }

        /// <summary>
        /// Is city active
        /// </summary>
        public bool IsCityActive
        {
            // True means the picked city came back with isActive false. Only the city1 setter
            // writes it, and ValidateFields rejects the form while it is true.
            get => _isCityActive;
            set
            {
                _isCityActive = value;
                OnPropertyChanged(nameof(IsCityActive));
            }
        }

        /// <summary>
        /// Is suburb active
        /// </summary>
        public bool IsSuburbActive
        {
            // True means the picked suburb is inactive. It is reset to false when the suburb is
            // cleared by a change of city.
            get => _isSuburbActive;
            set
            {
                _isSuburbActive = value;
                OnPropertyChanged(nameof(IsSuburbActive));
            }
        }
        #endregion

        #region Phone Entries

        /// <summary>
        /// The phone entry binds here. It holds the number without the dialing code, which is kept
        /// in CountryCode.
        /// </summary>
        public string MobileNoEntryValues
        {
            set
            {
                // Exceptions in the setter are tracked and not rethrown, so a failing binding
                // write does not reach the page.
                try
                {
                    if (_mobileNoEntryValues != value)
                    {
                        _mobileNoEntryValues = value;
                        OnPropertyChanged(nameof(MobileNoEntryValues));

                        // Typing hides the phone error; the length checks run again when focus
                        // leaves the entry and in ValidateFields.
                        IsmobileNoEntryErrorMessageVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    TrackError(ex);
                }
            }

            get => _mobileNoEntryValues;
        }

        /// <summary>
        /// Only PhoneNumberFocuChanged writes this text. ValidateFields raises the phone error
        /// without setting a message, so the text shown is whatever was set last, or none.
        /// </summary>
        public string PhoneNumberErrorMessage
        {
            get => _phoneNumberErrorMessage;
            set
            {
                _phoneNumberErrorMessage = value;
                OnPropertyChanged(nameof(PhoneNumberErrorMessage));
            }
        }


        /// <summary>
        /// Cleared on every edit and set by the focus handler and by ValidateFields. It is one of
        /// the flags that must be false for the form to pass.
        /// </summary>
        public bool IsmobileNoEntryErrorMessageVisible
        {
            get => _ismobileNoEntryErrorMessageVisible;
            set
            {
                _ismobileNoEntryErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsmobileNoEntryErrorMessageVisible));
            }
        }

        /// <summary>
        /// CountryImage, CountryCode, MaxPhoneDigits, MinPhoneDigits and countryId describe the
        /// selected phone country. They are always set together, from the Order 1 entry, from the
        /// saved contactNoCountryId, or from the popup selection.
        /// </summary>
        public string CountryImage
        {
            get => _countryImage;
            set
            {
                _countryImage = value;
                OnPropertyChanged(nameof(CountryImage));
            }
        }

        public string CountryCode
        {
            get => _countryCode;
            set
            {
                _countryCode = value;
                OnPropertyChanged(nameof(CountryCode));
            }
        }

        /// <summary>
        /// The upper digit limit for the phone entry. It stays at 16 until a phone country replaces
        /// it.
        /// </summary>
        public int MaxPhoneDigits
        {
            get => _maxPhoneDigits;
            set
            {
                _maxPhoneDigits = value;
                OnPropertyChanged(nameof(MaxPhoneDigits));
            }
        }

        /// <summary>
        /// The lower limit read by the focus check and ValidateFields. It stays at 5 until a phone
        /// country replaces it.
        /// </summary>
        public int MinPhoneDigits
        {
            get => _minPhoneDigits;
            set
            {
                _minPhoneDigits = value;
                OnPropertyChanged(nameof(MinPhoneDigits));
            }
        }

        /// <summary>
        /// Is phone editable
        /// </summary>
        public bool IsPhoneEditable
        {
            // False until the phone codes load. It becomes true only when more than one code comes
            // back, so a single code cannot be changed.
            get => _isPhoneEditable;
            set
            {
                _isPhoneEditable = value;
                OnPropertyChanged(nameof(IsPhoneEditable));
            }
        }

        /// <summary>
        /// Get set country ID
        /// </summary>
        public string countryId
        {
            get => _countryId;
            set
            {
                _countryId = value;
                OnPropertyChanged(nameof(countryId));
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Starts true with full opacity, so the pickers stay enabled unless SetData finds the
        /// passed location inactive.
        /// </summary>
        private bool _isLocationActive = true;

        /// <summary>
        /// Picker opacity
        /// </summary>
        private double _PickerOpacity = 1;

        #endregion

        public ICommand SelectBySelection_BehaviorCities
        {
            // A new Command is built on each read of this property; each one loads the city list
            // again.
            get { return new Command(async () => await callforCities()); }
        }

        /// <summary>
        /// Uses the same pattern as the city command. Each time it runs, it reloads the suburb list
        /// using city1's id.
        /// </summary>
        public ICommand SelectBySelection_BehaviorSuburb
        {
            get { return new Command(async () => await callforSuburubs()); }
        }

        /// <summary>
        /// These wrappers let the picker commands await the loaders. Each loader catches its own
        /// errors, so the commands never throw.
        /// </summary>
        public async Task callforCities()
        {
            await loadCityListAsync();
        }

        public async Task callforSuburubs()
        {
            await loadSuburbListAsync();
        }

        // Delivery address properties
        private bool _isRecipientNameVisible;
        private bool _isContactNoVisible;
        private bool _isCountryVisible;
        private bool _isCityVisible;
        private bool _isSuburbVisible;
        private bool _isStreetNameVisible;
        private bool _isHouseNoVisible;
        private bool _isLabelVisible;

        /// <summary>
        /// Backing fields for the entries. Each is written only through its property, so the error
        /// flags and the counter stay in step.
        /// </summary>
        private string _recipientName;
        private string _mobileNoEntryValues = string.Empty;
        private string _country;
        private string _city;
        private string _suburb;
        private string _streetName;
        private string _houseNo;
        private string _label;
        private string _deliveryInstructions;
        private bool _ismobileNoEntryErrorMessageVisible;
        private string _phoneNumberErrorMessage;
        private string _countryImage = string.Empty;
        private string _countryCode = string.Empty;
        private string _countryId = string.Empty;
        /// <summary>
        /// The limits that apply when no phone code has Order 1 and no saved phone country is
        /// restored.
        /// </summary>
        private int _maxPhoneDigits = 16;
        private int _minPhoneDigits = 5;
        private bool _isPhoneEditable;
        private bool _isCityActive;
        private bool _isSuburbActive;

        /// <summary>
        /// Bound from the page to the next button, the phone-country picker and the phone entry's
        /// focus change. The constructor assigns all three.
        /// </summary>
        public ICommand ICommandNextButtonTapped { get; set; }

        public ICommand CommandSelectCountryTapped { get; set; }

        public ICommand CommandPhoneNumberFocusChanged { get; set; }


        /// <summary>
        /// Turns each HTTP response from ApiManager into a typed result model inside the loaders.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;


        /// <summary>
        /// The constructor only wires up the commands. No data loads until Initialize runs.
        /// </summary>
        public SetupDeliveryInfoDetailRecipientPageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            // NextButtonTapped is async void, so the command cannot await it. The wasPressed flag
            // stops overlapping taps instead.
            ICommandNextButtonTapped = new Command(() => { NextButtonTapped(); });
            CommandSelectCountryTapped = new Command<object>(async (object obj) => await SelectCountryTapped(obj));
            // The phone entry passes its focus state. Only false, meaning focus was lost, triggers
            // a length check.
            CommandPhoneNumberFocusChanged = new Command<bool>((bool focus) => { PhoneNumberFocuChanged(focus); });
        }

        /// <summary>
        /// Load country code list async
        /// </summary>
        /// <returns></returns>
        public async Task loadCountryCodeListAsync()
        {
            try
            {
                // Every loader shows the loading dialog first and hides it again on each path:
                // success, an HTTP failure status, or an exception.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                ReferenceDataRequest _ref = new ReferenceDataRequest();
                _ref.type = Constants.REF_PHONE_CODES;
                // The phone-code list is requested with no parent, address or store, so these
                // fields are sent empty.
                _ref.parentId = "";
                _ref.deliveryAddressId = "";
                _ref.storeId = "";
                _ref.clientId = Constants.CLIENT_ID;
                _ref.deviceId = Constants.DEVICE_ID;
                _ref.deviceType = Constants.DEVICE_TYPE;
                // Uses the open reference-data call, whose result items carry Order, Min and Max.
                // The other loaders use GetReferenceData and CityResponseModel.
                var countryListResponse = await ApiManager.GetReferenceDataOpen(_ref);
                // The loading dialog is hidden on both HTTP outcomes, and by the catch when the
                // request throws.
                if (countryListResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // IsSuccess is the API's own flag inside a successful HTTP response. When it
                    // is false, the API's error message is shown in an alert.
                    var responseString = await ApiResponseDeserializer.GetResponseDeserialized<ReferenceDataOpenResponse>(countryListResponse);
                    if (responseString.IsSuccess)
                    {
                        // Replacing the collection raises PhoneCodeList so the page binds to the
                        // new list.
                        PhoneCodeList =
                            new ObservableCollection<ReferenceDataOpenModel>(responseString.Result);

                        if (_phoneCodeList != null)
                        {
                            // The phone country can only be changed when there is more than one
                            // code to choose from.
                            IsPhoneEditable = _phoneCodeList.Count > 1;

                            foreach (var item in _phoneCodeList)
                            {
                                // The entry with Order 1 is the default phone country. If several
                                // have Order 1, the last one wins; if none does, the initial empty
                                // code and the 16/5 digit limits stay in place.
                                if (item.Order == 1)
                                {
                                    CountryImage = item.Thumbnail;
                                    CountryCode = item.Name;
                                    MaxPhoneDigits = item.Max;
                                    MinPhoneDigits = item.Min;
                                    countryId = item.Id;
                                }
                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(
                            responseString.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    // A failure status only hides the loader. No alert is shown, and the list
                    // keeps its previous value, which is null on the first load.
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Load countries async
        /// </summary>
        /// <returns></returns>
        public async Task loadCountryListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                ReferenceDataRequest _ref = new ReferenceDataRequest();
                // Countries come back in CityResponseModel, the same wrapper used for cities and
                // suburbs, with lower-case isSuccess and result.
                _ref.type = Constants.REF_COUNTRY;
                _ref.parentId = "";
                _ref.deliveryAddressId = "";
                _ref.storeId = "";
                _ref.clientId = Constants.CLIENT_ID;
                _ref.deviceId = Constants.DEVICE_ID;
                _ref.deviceType = Constants.DEVICE_TYPE;
                var result = Newtonsoft.Json.JsonConvert.SerializeObject(_ref);
                var countryListResponse = await ApiManager.GetReferenceData(_ref);
                if (countryListResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var responseString = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(countryListResponse);
                    if (responseString.isSuccess)
                    {
                        // SetData later matches addressParams.countryId against this list.
                        countryList =
                            new ObservableCollection<ReferenceDataResult>(responseString.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(
                            responseString.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Load city lists
        /// </summary>
        /// <returns></returns>
        public async Task loadCityListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                ReferenceDataRequest _ref = new ReferenceDataRequest();
                _ref.type = Constants.REF_CITY;
                // No parentId is sent, so the city list does not depend on country1, and picking a
                // country does not reload it.
                _ref.parentId = "";
                _ref.deliveryAddressId = "";
                _ref.storeId = "";
                _ref.clientId = Constants.CLIENT_ID;
                _ref.deviceId = Constants.DEVICE_ID;
                _ref.deviceType = Constants.DEVICE_TYPE;

                // The edit flow asks for isActive false and every other flow for true. The
                // selection setters then use the returned isActive to flag an inactive city or
                // suburb.
                if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    _ref.isActive = false;
                }
                else
                {
                    _ref.isActive = true;
                }

                var cityListResponse = await ApiManager.GetReferenceData(_ref);
                if (cityListResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var responseString = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(cityListResponse); if (responseString.isSuccess)
                    {
                        // SetData matches cityId against this list. The city picker command
                        // replaces it each time it runs.
                        cityList =
                            new ObservableCollection<ReferenceDataResult>(responseString.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(
                            responseString.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Load Suburbs
        /// </summary>
        /// <returns></returns>
        public async Task loadSuburbListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                ReferenceDataRequest _ref = new ReferenceDataRequest();
                _ref.type = Constants.REF_SUBURB;
                // Requires a selected city, since the suburbs are requested as children of city1.
                // With no city picked, the catch hides the loader and tracks the error, and the
                // list keeps its old contents.
                _ref.parentId = city1.id;
                _ref.deliveryAddressId = "";
                _ref.storeId = "";
                _ref.clientId = Constants.CLIENT_ID;
                _ref.deviceId = Constants.DEVICE_ID;
                _ref.deviceType = Constants.DEVICE_TYPE;

                // Uses the same isActive rule as the city loader: false only in the edit flow.
                if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                {
                    _ref.isActive = false;
                }
                else
                {
                    _ref.isActive = true;
                }

                var cityListResponse = await ApiManager.GetReferenceData(_ref);
                if (cityListResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var responseString = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(cityListResponse); if (responseString.isSuccess)
                    {
                        // A new suburb list does not clear suburb1. The city1 setter does that
                        // when the city changes.
                        suburbList =
                            new ObservableCollection<ReferenceDataResult>(responseString.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(
                            responseString.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }


        /// <summary>
        /// Loads must run in this order: phone codes, countries, then cities, before SetData looks
        /// up the ids in those lists. Any other navigation data leaves the page empty.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData is SetupDeliverNavigationData navData)
                {
                    // Assigned before any load, because the city and suburb loaders read
                    // NavData.SenderView.
                    NavData = navData;

                    //Load country code list
                    await loadCountryCodeListAsync();
                    //load countries
                    await loadCountryListAsync();
                    // load cities
                    await loadCityListAsync();

                    // Each loader catches its own errors, so SetData still runs after a failed
                    // load and then meets a null list in its lookups.
                    await SetData();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Sets the title and button for the screen that opened this one, then fills the fields
        /// when an address is passed in. The SetupDeliveryInfo and ChangeDeliveryEditAddress
        /// branches fill the fields the same way; empty values in the passed address leave the
        /// field unset, so its error flag keeps its default state.
        /// </summary>
        private async Task SetData()
        {
            try
            {
                if (NavData != null)
                {
                    // Three flows are handled. Any other SenderView leaves the title and button
                    // text unset and fills nothing.
                    if (NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                    {
                        PageTitle = "Delivery";
                        ActionButtonText = "NEXT";

                        // Every handled flow copies DefaultDeliveryAddress from the navigation
                        // data.
                        DefaultDeliveryAddress = NavData.DefaultDeliveryAddress;

                        // Without Params, the setup flow only sets the title and button text. The
                        // fields start empty and IsDefaultAddress stays true.
                        if (NavData.Params != null)
                        {
                            // If Params is not a DeliveryAttributes, the cast gives null and the
                            // next member read throws. The catch then leaves the form with only
                            // its title and button set.
                            DeliveryAttributes addressParams = NavData.Params as DeliveryAttributes;

                            if (!addressParams.isLocationActive)
                            {
                                // Marks the location inactive and dims the pickers. These values
                                // stay for the life of this view model.
                                IsLocationActive = false;
                                PickerOpacity = 0.3;
                            }

                            // Check if update params are passed
                            if (addressParams.recepientName != null && addressParams.recepientName != string.Empty)
                            {
                                // Going through the setter also sets the name's error flag, so a
                                // saved name under four characters shows the error at once.
                                RecipientName = addressParams.recepientName;
                            }

                            if (addressParams.contactNo != null && addressParams.contactNo != string.Empty)
                            {
                                // The test reads contactNo, but the entry receives
                                // contactNoWithoutCode. The dialing code is restored separately
                                // from contactNoCountryId.
                                MobileNoEntryValues = addressParams.contactNoWithoutCode;
                            }

                            if (!string.IsNullOrWhiteSpace(addressParams.contactNoCountryId))
                            {

                                // Restores the saved phone country with its digit limits and id.
                                var code = _phoneCodeList.Where(p => p.Id == addressParams.contactNoCountryId)
                                    .FirstOrDefault();

                                // An id that is not in the loaded list leaves the Order 1 phone
                                // country from loadCountryCodeListAsync in place.
                                if (code != null)
                                {
                                    CountryCode = code.Name;
                                    CountryImage = code.Thumbnail;
                                    MaxPhoneDigits = code.Max;
                                    MinPhoneDigits = code.Min;
                                    countryId = code.Id;
                                }
                            }

                            if (addressParams.countryId != null && addressParams.countryId != string.Empty)
                            {
                                // Looks the ids up in lists loaded by Initialize, so those loads
                                // must finish before SetData runs; a failed load leaves the list
                                // null and the exception ends SetData at the catch below.
                                var country = countryList.Where(c => c.id == addressParams.countryId).FirstOrDefault();
                                if (country != null)
                                {
                                    // Assigning through country1 also fills Country and clears its
                                    // error flag.
                                    country1 = country;
                                }
                            }

                            if (addressParams.cityId != null && addressParams.cityId != string.Empty)
                            {
                                var city = cityList.Where(c => c.id == addressParams.cityId).FirstOrDefault();
                                if (city != null)
                                {
                                    // Assigning through city1 also sets City and IsCityActive and
                                    // clears any suburb, so the suburb is assigned after this.
                                    city1 = city;
                                }
                            }

                            if (addressParams.suburbId != null && addressParams.suburbId != string.Empty)
                            {
                                // The suburb list depends on the selected city, so it can only be
                                // loaded after city1 is set just above. If the city id was not
                                // found, city1 stays unset and loadSuburbListAsync fails on
                                // city1.id.
                                await loadSuburbListAsync();
                                // The null-conditional covers a suburb load that produced no list.
                                // suburb1 then stays null and the suburb error stays shown.
                                var suburb = suburbList?.Where(c => c.id == addressParams.suburbId).FirstOrDefault();
                                if (suburb != null)
                                {
                                    suburb1 = suburb;
                                }
                            }

                            if (addressParams.address1 != null && addressParams.address1 != string.Empty)
                            {
                                // address1 carries the house number and address2 the street name.
                                // GetDeilveryAttributesRequest uses the same mapping when it
                                // builds the request.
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
                                // Going through the setter also updates the character counter.
                                DeliveryInstructions = addressParams.deliveryInstructions;
                            }

                            // Assigned only after NavData is set; the IsDefaultAddress setter
                            // ignores writes while NavData is null and forces true in the
                            // SetupDeliveryInfo flow.
                            if (addressParams.isDefault != null && addressParams.isDefault.Value == true)
                            {
                                IsDefaultAddress = true;
                            }
                            else
                            {
                                IsDefaultAddress = false;
                            }

                            return;
                        }
                    }
                    else if (NavData.SenderView == NavigationSender.AddNewAddress)
                    {
                        // This flow reads no Params, so every field starts empty.
                        PageTitle = "Add New Address";
                        ActionButtonText = "SAVE";
                        // A new address starts as not default; this assignment only takes effect
                        // because NavData was set in Initialize first.
                        IsDefaultAddress = false;
                        DefaultDeliveryAddress = NavData.DefaultDeliveryAddress;
                        return;
                    }
                    else if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress)
                    {
                        // Fills the form the same way as the setup branch. A change to one prefill
                        // has to be repeated in the other for the two flows to behave alike.
                        PageTitle = "Save Address";
                        ActionButtonText = "SAVE";
                        DefaultDeliveryAddress = NavData.DefaultDeliveryAddress;

                        if (NavData.Params != null)
                        {
                            DeliveryAttributes addressParams = NavData.Params as DeliveryAttributes;

                            // Uses the same location check and dimming as the setup flow.
                            if (!addressParams.isLocationActive)
                            {
                                IsLocationActive = false;
                                PickerOpacity = 0.3;
                            }

                            // Check if update params are passed
                            if (addressParams.recepientName != null && addressParams.recepientName != string.Empty)
                            {
                                RecipientName = addressParams.recepientName;
                            }

                            if (addressParams.contactNo != null && addressParams.contactNo != string.Empty)
                            {
                                MobileNoEntryValues = addressParams.contactNoWithoutCode;
                            }

                            if (!string.IsNullOrWhiteSpace(addressParams.contactNoCountryId))
                            {

                                var code = _phoneCodeList.Where(p => p.Id == addressParams.contactNoCountryId)
                                    .FirstOrDefault();

                                if (code != null)
                                {
                                    CountryCode = code.Name;
                                    CountryImage = code.Thumbnail;
                                    MaxPhoneDigits = code.Max;
                                    MinPhoneDigits = code.Min;
                                    countryId = code.Id;
                                }
                            }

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
                                // The suburb list is loaded only after city1 is set above, for the
                                // same reason as in the setup branch.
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

                            // Unlike the setup flow, the setter takes this value as given, so an
                            // edited address that was not the default stays unticked.
                            if (addressParams.isDefault != null && addressParams.isDefault.Value == true)
                            {
                                IsDefaultAddress = true;
                            }
                            else
                            {
                                IsDefaultAddress = false;
                            }
                            return;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Called back by the CountrySelect popup with the chosen phone country. A null selection
        /// leaves the current code, flag and digit limits unchanged.
        /// </summary>
        public void InitializCountryFromPopup(CountryFlagModel _selectedFlag)
        {
            try
            {
                // CountryFlagModel carries the same five values as a phone-code entry;
                // SelectCountryTapped copies them in.
                if (_selectedFlag != null)
                {
                    CountryImage = _selectedFlag.CountryImage;
                    CountryCode = _selectedFlag.CountryCode;
                    MaxPhoneDigits = _selectedFlag.Max;
                    MinPhoneDigits = _selectedFlag.Min;
                    countryId = _selectedFlag.CountryId;
                }


            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        private string GetValidMobileNoByReplacingInvalidChars(string value)
        {
            string validMobileNo = string.Empty;

            try
            {
                // A null or blank value ends up as an empty string here, because Convert.ToString
                // of null gives an empty string before Trim runs.
                if (string.IsNullOrWhiteSpace(value))
                {
                    validMobileNo = Convert.ToString(value).Trim();
                }
                else if (value.Count() > 0)
                {
                    if (value.All(char.IsNumber))
                    {
                        validMobileNo = value;
                    }
                    else
                    {
                        string currentMobileNo = value;
                        for (int i = 0; i < currentMobileNo.Length; i++)
                        {
                            char currChar = currentMobileNo[i];
                            if (!char.IsNumber(currChar))
                            {
                                // Each pass removes one invalid character from the original value,
                                // not from the result so far. For "12-34 5" the result is
                                // "12-345": only the space, the last non-digit seen, is removed.
                                validMobileNo = value.Replace(currChar.ToString(), string.Empty);
                            }
                        }
                    }
                }
                else
                {
                    validMobileNo = value;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                validMobileNo = null;
            }

            return validMobileNo;
        }


        /// <summary>
        /// Maps the form onto DeliveryAttributes. The selections supply ids, the entries supply
        /// text, and fields this form does not collect are sent as empty strings.
        /// </summary>
        private DeliveryAttributes GetDeilveryAttributesRequest()
        {
            try
            {
                DeliveryAttributes _deliveryAddress = new DeliveryAttributes();
                // An empty id marks a new address. Only the edit branch below replaces it.
                _deliveryAddress.deliveryAddressId = "";
                // The selections are dereferenced without null checks. This relies on
                // ValidateFields having already required non-empty Country, City and Suburb, which
                // are only set through these selections.
                _deliveryAddress.countryId = country1.id;
                // The form does not collect a province or the extra address lines, so they are
                // sent empty.
                _deliveryAddress.provinceId = "";
                _deliveryAddress.cityId = city1.id;
                _deliveryAddress.suburbId = suburb1.id;
                _deliveryAddress.address1 = HouseNo;
                _deliveryAddress.address2 = StreetName;
                _deliveryAddress.address3 = "";
                _deliveryAddress.label = Label;
                _deliveryAddress.address4 = "";
                _deliveryAddress.address5 = "";
                _deliveryAddress.recepientName = RecipientName;
                // The number as typed, without its dialing code.
                _deliveryAddress.contactNo = _mobileNoEntryValues;
                // The phone-code id is found again by matching the displayed code text, not by
                // reading countryId. If two entries share a Name, the first one in the list wins;
                // if none match, this is null.
                _deliveryAddress.contactNoCountryId = _phoneCodeList?.Where(code => code.Name == _countryCode)
                    .FirstOrDefault()?.Id;
                _deliveryAddress.deliveryInstructions = DeliveryInstructions;
                // Whatever the IsDefaultAddress setter let through, which is always true in the
                // setup flow.
                _deliveryAddress.isDefault = IsDefaultAddress;

                // NavData.SenderView is read before the NavData null check in this condition, so
                // the null check never guards it. Only the edit flow copies the existing
                // deliveryAddressId, so the request updates that address; every other flow sends
                // an empty id.
                if (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress && NavData != null && NavData.Params != null)
                {
                    DeliveryAttributes newParams = NavData.Params as DeliveryAttributes;
                    _deliveryAddress.deliveryAddressId = newParams.deliveryAddressId;
                }

                return _deliveryAddress;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Wraps the attributes with client and device identifiers and picks the action from
        /// SenderView. With NavData null, the model comes back with no attributes or action. A
        /// SenderView outside the three handled flows leaves only the action unset.
        /// </summary>
        private CreateDeliveryRequestModel GetCreateDeliveryRequest(DeliveryAttributes attr)
        {
            try
            {
                CreateDeliveryRequestModel createDeliveryRequest = new CreateDeliveryRequestModel();
                if (NavData != null)
                {
                    createDeliveryRequest.attributes = attr;
                    createDeliveryRequest.clientId = Constants.CLIENT_ID;
                    createDeliveryRequest.deviceId = Constants.DEVICE_ID;
                    createDeliveryRequest.deviceType = Constants.DEVICE_TYPE;
                    if (NavData.SenderView == NavigationSender.SetupDeliveryInfo)
                    {
                        // First-time setup adds the address. Adding another address and editing
                        // both use the save action; the edit request also carries the existing
                        // deliveryAddressId.
                        createDeliveryRequest.action = Constants.DELIVARY_ADDRESS_ADD;
                    }
                    else if ((NavData.SenderView == NavigationSender.AddNewAddress) || (NavData.SenderView == NavigationSender.ChangeDeliveryEditAddress))
                    {
                        createDeliveryRequest.action = Constants.DELIVARY_ADDRESS_SAVE;
                    }
                }
                return createDeliveryRequest;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds the popup items from the phone-code list loaded in loadCountryCodeListAsync. If
        /// that load failed, the list is null and the resulting exception is only tracked, so no
        /// popup opens.
        /// </summary>
        private async Task SelectCountryTapped(object sender)
        {
            try
            {

                List<CountryFlagModel> _popUpCountries = new List<CountryFlagModel>();
                // Copies each phone code into the popup's model. Name becomes the code and
                // Description the display name, and the limits and order are copied too.
                foreach (var item in _phoneCodeList)
                {
                    _popUpCountries.Add(new CountryFlagModel()
                    {
                        CountryCode = item.Name,
                        CountryId = item.Id,
                        CountryImage = item.Thumbnail,
                        CountryName = item.Description,
                        Max = item.Max,
                        Min = item.Min,
                        Order = item.Order
                    });
                }
                // The popup receives this view model along with the list. The chosen item comes
                // back through InitializCountryFromPopup.
                await PopupNavigation.Instance
                .PushAsync(new CountrySelect(this, _popUpCountries), true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private bool ValidateFields()
        {
            try
            {
                bool isValidated = true;

                // The rule is length greater than 3, which matches the setter's check of length
                // below 4, so a three-character name shows the error both while typing and on
                // submit.
                if (!string.IsNullOrWhiteSpace(RecipientName) && RecipientName.Length > 3)
                {
                    IsRecipientNameVisible = false;
                }
                else
                {
                    IsRecipientNameVisible = true;
                }

                // Only the lower bound is checked here; the upper bound comes from MaxPhoneDigits,
                // which the entry binds to. With MinPhoneDigits at its default of 5, "1234" fails
                // and "12345" passes.
                if (!string.IsNullOrWhiteSpace(_mobileNoEntryValues) && _mobileNoEntryValues.Length >= _minPhoneDigits)
                {
                    IsmobileNoEntryErrorMessageVisible = false;
                }
                else
                {
                    IsmobileNoEntryErrorMessageVisible = true;
                }

                // Blank text fails even when it is long enough. A street of four spaces passes the
                // setter's check but fails here.
                if (!string.IsNullOrWhiteSpace(StreetName) && StreetName.Length > 3)
                {
                    IsStreetNameVisible = false;
                }
                else
                {
                    IsStreetNameVisible = true;
                }

                // After the blank check, the length test adds nothing: any single non-blank
                // character passes.
                if (!string.IsNullOrWhiteSpace(HouseNo) && HouseNo.Length > 0)
                {
                    IsHouseNoVisible = false;
                }
                else
                {
                    IsHouseNoVisible = true;
                }

                // Uses the same rule as the street name: more than three characters and not blank,
                // so Home passes and Hom fails.
                if (!string.IsNullOrWhiteSpace(Label) && Label.Length > 3)
                {
                    IsLabelVisible = false;
                }
                else
                {
                    IsLabelVisible = true;
                }

                // The picker-driven fields only need non-blank text, which they get whenever a
                // selection with a name is made.
                if (!string.IsNullOrWhiteSpace(Country))
                {
                    IsCountryVisible = false;
                }
                else
                {
                    IsCountryVisible = true;
                }

                if (!string.IsNullOrWhiteSpace(City))
                {
                    IsCityVisible = false;
                }
                else
                {
                    IsCityVisible = true;
                }

                if (!string.IsNullOrWhiteSpace(Suburb))
                {
                    IsSuburbVisible = false;
                }
                else
                {
                    IsSuburbVisible = true;
                }

                // Every flag here is an error flag, true meaning the field is invalid, so the form
                // passes only when all are false. IsCityActive and IsSuburbActive hold the inverse
                // of the picked item's isActive, so choosing an inactive city or suburb blocks the
                // form even when every text field is filled.
                if (IsRecipientNameVisible == false && IsmobileNoEntryErrorMessageVisible == false && IsStreetNameVisible == false && IsHouseNoVisible == false && IsLabelVisible == false && IsCountryVisible == false && IsCityVisible == false && IsSuburbVisible == false && IsSuburbActive == false && IsCityActive == false)
                {
                    isValidated = true;
                }
                else
                {
                    isValidated = false;
                }

                return isValidated;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// The guard for NextButtonTapped. It is reset in that method's finally block.
        /// </summary>
        bool wasPressed = false;
        /// <summary>
        /// Guarded by wasPressed so a second tap while validation or navigation is still awaiting
        /// is ignored; the flag is cleared in finally, so a failed attempt never locks the button.
        /// </summary>
        private async void NextButtonTapped()
        {
            if (wasPressed)
                return;
            wasPressed = true;
            try
            {
                // ValidateFields sets every error flag before returning, so a failed check leaves
                // each invalid field marked on screen.
                if (ValidateFields())
                {
                    // Go to Map and pass on the data to the next screen
                    DeliveryAttributes _deliveryAttributes = GetDeilveryAttributesRequest();

                    // The request is built here but not sent. The map page receives it along with
                    // NavData.
                    CreateDeliveryRequestModel delRequest = GetCreateDeliveryRequest(_deliveryAttributes);

                    // Builds a one-line address for the map from the house number, street, city
                    // and country joined with spaces; the suburb is left out. For example, 7, Oak
                    // Lane, Riverton and Freedonia give 7 Oak Lane Riverton Freedonia.
                    var value =
              HouseNo + " " +
             StreetName + " " +
             City + " " +
             Country;

                    // NavData goes along with the request, so the map page sees the same
                    // SenderView and Params.
                    await NavigationService.NavigateToAsync<NorteZa.LMDModule.ViewModel.MapPageViewModel>(new MapPageNavData()
                    {
                        DeliveryDetails = delRequest,
                        NavData = NavData,
                        Address = value,
                    });
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressed = false;
            }
        }

        /// <summary>
        /// Checks the phone number only when the entry loses focus; gaining focus changes nothing.
        /// </summary>
        private void PhoneNumberFocuChanged(bool focus)
        {
            try
            {
                if (focus == false)
                {
                    // With MinPhoneDigits at 5, an empty or blank entry gets the enter message,
                    // 1234 gets the valid-number message, and 12345 clears the error.
                    if (string.IsNullOrWhiteSpace(_mobileNoEntryValues))
                    {
                        PhoneNumberErrorMessage = "Please enter your mobile number";
                        IsmobileNoEntryErrorMessageVisible = true;
                    }
                    else if (_mobileNoEntryValues.Length < _minPhoneDigits)
                    {
                        PhoneNumberErrorMessage = "Please enter a valid mobile number";
                        IsmobileNoEntryErrorMessageVisible = true;
                    }
                    else
                    {
                        IsmobileNoEntryErrorMessageVisible = false;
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
