/*
 * Runs an onboarding carousel and a client-settings version check. Setting CurrentPosition calls
 * OnboardPositionChanged, which sets the Next button label and whether Skip is shown. The Next
 * command reads that label to decide whether to move one page forward or go to the phone-number
 * sign-in page. Skip always goes straight to sign-in. CheckVersion requests client settings and
 * can set IsVersionChanged and IsForcetoUpdate; it rethrows its exceptions, while the command
 * handlers pass theirs to TrackError.
 */
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.UserModule.SignIn.ViewModel;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.Onboarding.ViewModel
{
    public class OnBoardingViewModel : BaseViewModel
    {
        /// <summary>
        /// Only CheckVersion sets this, and only to true, when a force-update entry holds the
        /// string "true". Nothing in this class sets it back to false.
        /// </summary>
        public bool IsForcetoUpdate { set; get; }
        public bool IsVersionChanged { set; get; }

        private int _currentPosition;
        /// <summary>
        /// Every assignment goes through this setter, whether it comes from the Next command or a
        /// binding. Assigning the current value raises no notification and does not call
        /// OnboardPositionChanged.
        /// </summary>
        public int CurrentPosition
        {
            get { return _currentPosition; }
            set
            {
                if (_currentPosition != value)
                {
                    _currentPosition = value;
                    OnPropertyChanged(nameof(CurrentPosition));
                    OnboardPositionChanged(_currentPosition);
                }
            }
        }
        private bool _isSkipButtonVisible;
        public bool IsSkipButtonVisible
        {
            get { return _isSkipButtonVisible; }
            set
            {
                if (_isSkipButtonVisible != value)
                {
                    _isSkipButtonVisible = value;
                    OnPropertyChanged(nameof(IsSkipButtonVisible));
                }
            }
        }

        private string _nextButtonText;
        public string NextButtonText
        {
            get { return _nextButtonText; }
            set
            {
                if (_nextButtonText != value)
                {
                    _nextButtonText = value;
                    OnPropertyChanged(nameof(NextButtonText));
                }
            }
        }

        /// <summary>
        /// Both commands wrap async methods that catch their own exceptions, so a failure is passed
        /// to TrackError instead of escaping the command.
        /// </summary>
        public ICommand ICommandNextButtonTapped { get; set; }
        public ICommand ICommandSkipButtonTapped { get; set; }

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        public OnBoardingViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;



            ICommandNextButtonTapped = new Command(async () =>
            {
                await NavigateToNextPage();
            });


            ICommandSkipButtonTapped = new Command(async () =>
            {
                await SkipToNextPage();
            });


            // The field already starts at 0, so this assignment changes nothing and does not call
            // OnboardPositionChanged. The two lines below therefore set the starting label and
            // Skip visibility directly.
            CurrentPosition = 0;
            NextButtonText = "NEXT";
            IsSkipButtonVisible = true;
        }

        /// <summary>
        /// Position 2 counts as the final page: the label becomes "GET STARTED" and Skip is hidden.
        /// Any other position, higher ones included, goes back to "NEXT" with Skip shown.
        /// </summary>
        private void OnboardPositionChanged(int _Position)
        {
            try
            {
                if (_Position == 2)
                {
                    NextButtonText = "GET STARTED";
                    IsSkipButtonVisible = false;
                }
                else
                {
                    NextButtonText = "NEXT";
                    IsSkipButtonVisible = true;
                }
            }
            catch (System.Exception e)
            {
                TrackError(e);
            }

        }

        private async Task NavigateToNextPage()
        {
            try
            {
                // The button label acts as the page state, so these strings must match the ones
                // set in OnboardPositionChanged. For example, a tap at position 1 moves to 2, the
                // label becomes "GET STARTED", and the next tap goes to sign-in.
                if (NextButtonText == "NEXT")
                {
                    CurrentPosition = CurrentPosition + 1;
                }
                else
                {
                    await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
                }
            }
            catch (System.Exception e)
            {
                TrackError(e);

            }

        }

        private async Task SkipToNextPage()
        {
            try
            {
                // Skip does not check CurrentPosition, so it leaves from any page.
                await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
            }
            catch (System.Exception e)
            {
                TrackError(e);

            }

        }

        /// <summary>
        /// Only the first result entry whose type is "AppVesrionInfo" is read, and each dictionary
        /// in its valueList is checked. If there is no such entry, or its list is null, both flags
        /// stay as they are.
        /// </summary>
        private async Task CheckVersion()
        {
            try
            {
                ClientSettingRequest _clientSettingRequest = new ClientSettingRequest();
                _clientSettingRequest.action = Constants.ACTION_SETTING;
                _clientSettingRequest.clientId = Constants.CLIENT_ID;

                // The loading overlay is hidden on every path: a success status, a failure status,
                // or an exception.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Acr.UserDialogs.MaskType.Clear);
                string _json = JsonConvert.SerializeObject(_clientSettingRequest);
                var _httpResponseResult = await ApiManager.ClientSettingsVesrsionCheck(_clientSettingRequest);
                if (_httpResponseResult.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    ClientSettingResponse _clientSettingResponse = await ApiResponseDeserializer.GetResponseDeserialized<ClientSettingResponse>(_httpResponseResult);
                    // If the response reports failure, its error message is shown in an alert and
                    // the method returns without touching either flag.
                    if (_clientSettingResponse.isSuccess)
                    {
                        var _resulte = new ObservableCollection<ClientSettingResult>(_clientSettingResponse.result);
                        if (_resulte != null)
                        {
                            var _data = _resulte.Where(o => o.type == "AppVesrionInfo");
                            List<Dictionary<string, string>> _valueList = _data?.FirstOrDefault()?.valueList;
                            if (_valueList != null)
                            {
                                // For each dictionary, a current-version key sets IsVersionChanged
                                // when its value differs from the expected version. A dictionary
                                // without that key is checked instead for a force-update key equal
                                // to "true".
                                foreach (var _item in _valueList)
                                {
                                    // This condition compares a literal with
                                    // Constants.PLATFORM_IOS. The Android keys below are checked
                                    // for every item, whatever this branch decides.
                                    if ("iOS" == Constants.PLATFORM_IOS)
                                    {
                                        if (_item.ContainsKey("CurrentiOSVersion"))
                                        {

                                            if (_item["CurrentiOSVersion"] != Constants.PLATFORM_IOS_VERSION)
                                            {
                                                IsVersionChanged = true;
                                            }

                                        }
                                        else
                                        {
                                            if (_item.ContainsKey("ForceUpdateiOS"))
                                            {
                                                if (_item["ForceUpdateiOS"] == "true")
                                                {
                                                    IsForcetoUpdate = true;
                                                }

                                            }
                                        }
                                    }
                                    if (_item.ContainsKey("CurrentAndriodVersion"))
                                    {
                                        // The Android version is compared with this literal
                                        // string, while the iOS check uses
                                        // Constants.PLATFORM_IOS_VERSION.
                                        if (_item["CurrentAndriodVersion"] != "1.6.1")
                                        {
                                            IsVersionChanged = true;
                                        }

                                    }
                                    else
                                    {
                                        if (_item.ContainsKey("ForceUpdateAndriod"))
                                        {
                                            if (_item["ForceUpdateAndriod"] == "true")
                                            {
                                                IsForcetoUpdate = true;
                                            }

                                        }
                                    }
                                }


                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(_clientSettingResponse.Error.Message, "Message", "OK");
                        return;
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (System.Exception e)
            {
                // The overlay is hidden before the exception is rethrown, so the caller must
                // handle it, unlike the command handlers, which use TrackError.
                DialogService.HideLoading();

                throw e;
            }
        }
    }
}
