/*
 * Backs a contact form that sends either a compliment or a complaint. Initialize, when given no
 * navigation data, first fetches the user's profile to prefill name, phone and email, then fetches
 * the feedback types, then selects the Comments tab. Each tab tap looks up its type by name in
 * FeedbackType, stores its id in FeedbackTypeId and fetches that type's categories into
 * FeedbackCategory. SubmitFeedback checks that a message and a category are set, sends them with
 * the type id and contact fields, and on success clears the message, category and address. The two
 * error flags are set by property setters, by ValidateFields and by ResetValidation, so what the
 * user sees depends on the order these run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Menu.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.Profile.Model;

namespace NorteZa.Menu.ViewModel
{
    public partial class ContactUsViewModel : NorteZa.Helpers.DIBaseViewModel.BaseViewModel
    {
        /// <summary>
        /// Turns the HTTP responses returned by ApiManager into typed response models; assigned
        /// once in the constructor and used by every load and submit method.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// True while the Comments tab is active and false for Complaints; only the two tab
        /// handlers change it.
        /// </summary>
        private bool _isComments;

        private ProfileResponseModel _userInformation;
        private string _contactFirstNameEntryValues;
        private string _contactLastNameEntryValues;
        private string _contactPhoneNoValues;
        private string _contactEmailEntryValues;
        private string _messageInstructions;
        /// <summary>
        /// Message length kept as text for display; the MessageInstructions setter keeps it in
        /// step, and the constructor starts it at "0".
        /// </summary>
        private string _isMessageInstructionsCurrentCount;
        private bool _isCategoryErrorMessageVisible;
        private bool _isMessageErrorMessageVisible;
        private ObservableCollection<ReferenceDataResult> _feedbackType;
        /// <summary>
        /// Id of the feedback type for the active tab, or null when the lookup found nothing; sent
        /// as parentId when loading categories and as typeId on submit.
        /// </summary>
        private string _feedbackTypeId;
        private ObservableCollection<ReferenceDataResult> _feedbackCategory;
        private ReferenceDataResult _selectedFeedbokCategory;
        private string _addressEntryValues;
        /// <summary>
        /// The two tab colors swap between the same two values on each tap, and the constructor
        /// starts with the Comments tab highlighted.
        /// </summary>
        private Color _commentsColor;
        private Color _compaintsColor;

        public Color CommentsColor
        {
            get => _commentsColor;
            set
            {
                _commentsColor = value;
                OnPropertyChanged(nameof(CommentsColor));
            }
        }

        public Color CompaintsColor
        {
            get => _compaintsColor;
            set
            {
                _compaintsColor = value;
                OnPropertyChanged(nameof(CompaintsColor));
            }
        }

        public bool IsComments
        {
            get => _isComments;
            set
            {
                _isComments = value;
                OnPropertyChanged(nameof(IsComments));
            }
        }

         /// <summary>
         /// Holds the whole last profile response, assigned even when that response reports
         /// isSuccess false.
         /// </summary>
         public ProfileResponseModel userInformation 
        { 
            get => _userInformation;
            
            set
            {
               
                _userInformation = value;
             
                OnPropertyChanged("userInformation");
            
            }
        }

        public string ContactFirstNameEntryValues
        {
            get => _contactFirstNameEntryValues;
            set
            {
                // The equality guard means assigning the current value raises no PropertyChanged.
                if (_contactFirstNameEntryValues != value)
                {
                    _contactFirstNameEntryValues = value;
                    OnPropertyChanged("ContactFirstNameEntryValues");
                }
            }
        }

        public string ContactLastNameEntryValues
            {
                get => _contactLastNameEntryValues;
                set
                {
                    if (_contactLastNameEntryValues != value)
                    {
                        _contactLastNameEntryValues = value;
                        OnPropertyChanged("ContactLastNameEntryValues");
                    }
                }
            }

        public string ContactPhoneNoValues
            {
                get => _contactPhoneNoValues;
                set
                {
                    if (_contactPhoneNoValues != value)
                    {
                        _contactPhoneNoValues = value;
                        OnPropertyChanged("ContactPhoneNoValues");
                    }
                }
            }

        public string ContactEmailEntryValues
            {
                get => _contactEmailEntryValues;
                set
                {
                    if (_contactEmailEntryValues != value)
                    {
                        _contactEmailEntryValues = value;
                        OnPropertyChanged("ContactEmailEntryValues");
                    }
                }
            }

        public string MessageInstructions
            {
                get => _messageInstructions;
                set
                {
                    // Because of this guard, clearing a message that is already empty changes
                    // neither the counter nor the message error flag.
                    if (_messageInstructions != value)
                    {
                        _messageInstructions = value;
                        OnPropertyChanged("MessageInstructions");

                        // Example: "Hello" sets the counter to "5" and hides the error; "" or null
                        // sets it to "0" and shows the error, so clearing the message on a tab tap
                        // or after a submit shows the error until something hides it again.
                        if (_messageInstructions?.Length > 0)
                        {
                            IsMessageInstructionsCurrentCount = _messageInstructions.Length .ToString();
                            IsMessageErrorMessageVisible = false;
                        }
                        else
                        {
                            IsMessageInstructionsCurrentCount = "0";
                            IsMessageErrorMessageVisible = true;
                        }
                    }
                }
            }

        public string IsMessageInstructionsCurrentCount
            {
                get => _isMessageInstructionsCurrentCount;
                set
                {
                    _isMessageInstructionsCurrentCount = value;
                    OnPropertyChanged("IsMessageInstructionsCurrentCount");
                }
            }

        public bool IsCategoryErrorMessageVisible
            {
                get => _isCategoryErrorMessageVisible;
                set
                {
                    _isCategoryErrorMessageVisible = value;
                    OnPropertyChanged("IsCategoryErrorMessageVisible");
                }
            }

        public bool IsMessageErrorMessageVisible
            {
                get => _isMessageErrorMessageVisible;
                set
                {
                    _isMessageErrorMessageVisible = value;
                    OnPropertyChanged("IsMessageErrorMessageVisible");
                }
            }

        public ObservableCollection<ReferenceDataResult> FeedbackType
        {
            get => _feedbackType;
            set
            {
                _feedbackType = value;
                OnPropertyChanged("FeedbackType");
            }
        }

        public string FeedbackTypeId
        {
            get => _feedbackTypeId;
            set
            {
                _feedbackTypeId = value;
                OnPropertyChanged("FeedbackTypeId");
            }
        }

        public ObservableCollection<ReferenceDataResult> FeedbackCategory
        {
            get => _feedbackCategory;
            set
            {
                _feedbackCategory = value;
                OnPropertyChanged("FeedbackCategory");
            }
        }

        public ReferenceDataResult SelectedFeedbokCategory
        {
            get => _selectedFeedbokCategory;
            set
            {
                // Going from a category to null shows the category error; this happens when
                // categories reload and after a successful submit.
                if (_selectedFeedbokCategory != value)
                {
                    _selectedFeedbokCategory = value;
                    OnPropertyChanged("SelectedFeedbokCategory");
                    try
                    {
                        if (_selectedFeedbokCategory != null)
                        {
                            IsCategoryErrorMessageVisible = false;
                        }
                        else
                        {
                            IsCategoryErrorMessageVisible = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        TrackError(exception);
                    }
                }
            }
        }

        public string AddressEntryValues
        {
            get => _addressEntryValues;
            set
            {
                _addressEntryValues = value;
                OnPropertyChanged("AddressEntryValues");
            }
        }

        public ICommand CommentsTappedCommand { get; set; }
        public ICommand ComplaintsTappedCommand { get; set; }
        public ICommand ClickSubmit { get; set; }

        /// <summary>
        /// Fields are set directly so no PropertyChanged fires during construction.
        /// FeedbackCategory starts as an empty collection so loadFeedbackCategoryAsync can call
        /// Clear before any load, while FeedbackType stays null until loadFeedbackTypeAsync
        /// succeeds.
        /// </summary>
        public ContactUsViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            _commentsColor =Color.FromHex("#60ba46");
            _compaintsColor = Color.FromHex("#cfcfcf");
            _contactFirstNameEntryValues = string.Empty;
            _contactLastNameEntryValues = string.Empty;
            _contactPhoneNoValues = string.Empty;
            _contactEmailEntryValues = string.Empty;
            _messageInstructions = string.Empty;

            _isMessageInstructionsCurrentCount = "0";
            _feedbackCategory = new ObservableCollection<ReferenceDataResult>();
            _addressEntryValues = string.Empty;

            ApiResponseDeserializer = _apiResponseDeserializer;
            // Each command wraps an async void handler, so executing it returns at the handler's
            // first await while the network work continues.
            CommentsTappedCommand=new Command(CommentsTapped);
            ComplaintsTappedCommand=new Command(ComplaintsTapped);
            ClickSubmit=new Command(SubmitFeedback);
        }


        /// <summary>
        /// Switches to the Comments tab: sets the flag and colors, clears the message, then loads
        /// the categories for the "Compliment" type.
        /// </summary>
        private async void CommentsTapped()
        {
            IsComments = true;

            CommentsColor =Color.FromHex("#60ba46");
            CompaintsColor =Color.FromHex("#cfcfcf");
            MessageInstructions = string.Empty;
            // GetFeedbackType returns null when the feedback types are not loaded or have no
            // "Compliment" entry. The id is then null and no categories are loaded.
            FeedbackTypeId = GetFeedbackType("Compliment")?.id;
            if (FeedbackTypeId == null) return;

            await loadFeedbackCategoryAsync(FeedbackTypeId);
        }


        /// <summary>
        /// Mirror of CommentsTapped for the Complaints tab, using the "Complaint" type.
        /// </summary>
        private async void ComplaintsTapped()
        {
            IsComments = false;

            CommentsColor = Color.FromHex("#cfcfcf");
            CompaintsColor = Color.FromHex("#60ba46");
            MessageInstructions = string.Empty;
            // Same null handling as in CommentsTapped if no "Complaint" type was loaded.
            FeedbackTypeId = GetFeedbackType("Complaint")?.id;
            if (FeedbackTypeId == null) return;

            await loadFeedbackCategoryAsync(FeedbackTypeId);
        }


        /// <summary>
        /// Loads data only when navigationData is null. The order matters: the feedback types must
        /// be loaded before CommentsTapped, whose lookup returns null on an empty or null list.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData == null)
                {
                    await loadProfileDataAsync();
                    await loadFeedbackTypeAsync();
                    // CommentsTapped is async void and is not awaited, so Initialize can return
                    // while categories are still loading, and exceptions raised after its first
                    // await do not reach this catch.
                    CommentsTapped();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }


        /// <summary>
        /// Sends the form only when ValidateFields passes; otherwise the error flags it set are the
        /// only visible result.
        /// </summary>
        public async void SubmitFeedback()
        {

            if (ValidateFields() == true)
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, 
                    MaskType.None);
                try
                {
                    // ValidateFields has already required a non-null SelectedFeedbokCategory, so
                    // reading its id here cannot hit a null.
                    var feedbackAttributesModel = new FeedbackAttributes()
                    {
                        typeId = FeedbackTypeId,
                        categoryId =SelectedFeedbokCategory.id,
                        firstName = ContactFirstNameEntryValues,
                        lastName =ContactLastNameEntryValues,
                        address = AddressEntryValues,
                        contactNo = ContactPhoneNoValues,
                        email = ContactEmailEntryValues,
                        message = MessageInstructions
                    };

                    var feedbackSubmiRequestModel = new FeedbackSubmitRequest()
                    {
                        action = Constants.FEEDBACK_SUBMIT,
                        attributes = feedbackAttributesModel,
                        clientId = Constants.CLIENT_ID,
                        deviceId = Constants.DEVICE_ID,
                        deviceType = Constants.DEVICE_TYPE
                    };

                    var feedbackSubmitResponse = await ApiManager.Feedback(feedbackSubmiRequestModel);

                    // On a non-success HTTP status the method only hides the loading dialog: no
                    // alert is shown and the error flags stay as validation left them.
                    if (feedbackSubmitResponse.IsSuccessStatusCode)
                    {
                        // Loading is hidden before the response is read and any alert is awaited.
                        DialogService.HideLoading();

                        var responseModel = await ApiResponseDeserializer
                            .GetResponseDeserialized<FeedbackSubmitResponse>(
                                feedbackSubmitResponse);

                        if (responseModel.isSuccess == true)
                        {
                            await DialogService.ShowAlertAsync(responseModel.result.statusMessage
                                , "Message", "OK");

                            // Only the message, category and address are cleared; names, phone and
                            // email stay filled for the next message. These assignments raise both
                            // error flags through their setters.
                            MessageInstructions = string.Empty;
                            SelectedFeedbokCategory = null;
                            AddressEntryValues = string.Empty;
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(responseModel.Error.Message, "Message",
                                "OK");
                        }

                        // Runs after the clears above, hiding the errors they raised; it also runs
                        // when the server reports failure.
                        ResetValidation();
                    }
                    else
                    {
                        DialogService.HideLoading();
                    }
                }
                catch (Exception exception)
                {
                    TrackError(exception);
                    DialogService.HideLoading();
                }
            }
        }

        /// <summary>
        /// Requests the profile with PROFILE_VIEW and empty attribute strings, then copies the
        /// result into the contact fields when the response reports success.
        /// </summary>
        public async Task loadProfileDataAsync()
        {
            try
            {
                

                var profileRequestAttributes = new ProfileAttributes()
                {
                    titleId = "",
                    firstName = "",
                    lastName = "",
                    email = "", 
                };
                var profileRequestModel = new ProfileRequestModel()
                {
                    action = Constants.PROFILE_VIEW,
                    attributes = profileRequestAttributes,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };

                var json = JsonConvert.SerializeObject(profileRequestModel);

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING,Constants .DEFAULT_MASK_TYPE);

                var profileResponse = await ApiManager.Profile(profileRequestModel);

                if (profileResponse.IsSuccessStatusCode)
                {
                    var responseModel = await ApiResponseDeserializer.GetResponseDeserialized<ProfileResponseModel>(profileResponse);
                    // Stored before isSuccess is checked, so userInformation also holds failed
                    // responses.
                    userInformation = responseModel;
                    DialogService.HideLoading();

                    if (responseModel.isSuccess == true)
                    {
                        InitializeProfileData(userInformation);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(responseModel.error.Message, "Message",
                                "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Copies name, phone and email in order. If Email is null, Trim throws after the first
        /// three values are already set, and the exception is only tracked.
        /// </summary>
        private void InitializeProfileData( ProfileResponseModel userInformation)
        {
            try
            {
                ContactFirstNameEntryValues = userInformation.result.FirstName;
                ContactLastNameEntryValues = userInformation.result.LastName;
                ContactPhoneNoValues = userInformation.result.PhoneNumber;
                ContactEmailEntryValues = userInformation.result.Email.Trim();
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Hides both error messages without changing any field values.
        /// </summary>
        private void ResetValidation()
        {

            IsMessageErrorMessageVisible = false;
            IsCategoryErrorMessageVisible = false;
        }

        /// <summary>
        /// Runs both checks so both errors show together. Example: an empty message and no category
        /// set both flags to true and return false; a message with a category returns true.
        /// </summary>
        bool ValidateFields()
        {
            try
            {
                bool result =false;

                

                if (!string.IsNullOrEmpty(MessageInstructions))
                {
                    IsMessageErrorMessageVisible = false;
                }
                else
                {
                    IsMessageErrorMessageVisible = true;
                }

                if (SelectedFeedbokCategory != null)
                {
                    IsCategoryErrorMessageVisible = false;
                }
                else
                {
                    IsCategoryErrorMessageVisible = true;
                }

                if (!IsMessageErrorMessageVisible && !IsCategoryErrorMessageVisible  )
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                return result;
            }
            catch (Exception exception)
            {
                TrackError(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Fetches the feedback types with REF_FEEDBACKTYPE and an empty parentId. On success it
        /// replaces FeedbackType; on failure FeedbackType keeps its old value, which is null on the
        /// first load.
        /// </summary>
        public async Task loadFeedbackTypeAsync()
        {
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.None);
            try
            {
                var referenceDataRequest = new ReferenceDataRequest
                {
                    type = Constants.REF_FEEDBACKTYPE,
                    parentId = "",
                    deliveryAddressId = "",
                    storeId = "",
                    objectId = "",
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var referenceDataResponse = await ApiManager.GetReferenceData(referenceDataRequest);
                if (referenceDataResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // Read with CityResponseModel, whose result list supplies the
                    // ReferenceDataResult items.
                    var responseModel = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(referenceDataResponse);
                    if (responseModel.isSuccess == true)
                    {
                        FeedbackType = new ObservableCollection<ReferenceDataResult>(responseModel.result);
                    }
                    else
                    { 
                        await DialogService.ShowAlertAsync(responseModel.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Fetches the categories whose parent is the given id, which callers pass as
        /// FeedbackTypeId.
        /// </summary>
        public async Task loadFeedbackCategoryAsync(string categoryID)
        {
            // Emptying the list and the selection before the request means categories from the
            // other tab are never shown. Nulling a previous selection also shows the category
            // error.
            FeedbackCategory.Clear();
            SelectedFeedbokCategory = null;
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.None);
            try
            {
                var referenceDataRequest = new ReferenceDataRequest
                {
                    type = Constants.REF_FEEDBACKCATEGORY,
                    parentId =categoryID,
                    deliveryAddressId = "",
                    storeId = "",
                    objectId = "",
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var referenceDataResponse = await ApiManager.GetReferenceData(referenceDataRequest);
                if (referenceDataResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var responseModel = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(referenceDataResponse);
                    if (responseModel.isSuccess == true)
                    {
                        // A new collection replaces the old one, and the FeedbackCategory setter
                        // raises PropertyChanged for it. On any failure the list stays as emptied
                        // above.
                        FeedbackCategory = new ObservableCollection<ReferenceDataResult>(responseModel.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(responseModel.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
            }
        }
        /// <summary>
        /// Returns the first loaded type whose name exactly matches "Complaint" or "Compliment"
        /// (case-sensitive). Any other type string, or a null or empty FeedbackType, returns null.
        /// </summary>
        private ReferenceDataResult GetFeedbackType(string type)
        {
            try
            {
                if (FeedbackType != null && FeedbackType.Count > 0)
                {
                   if (type.Equals("Complaint"))
                    {
                        return FeedbackType.Where(ot => ot.name == "Complaint").FirstOrDefault() ;
                    }
                   else if (type.Equals("Compliment"))
                   {
                       return FeedbackType.Where(ot => ot.name == "Compliment").FirstOrDefault() ;
                   }
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
                throw;
            }
            return null;
        }
    }
}
