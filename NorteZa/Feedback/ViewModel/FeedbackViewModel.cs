/*
 * Collects a service rating, an app rating and free-text comments for an order, and posts them as
 * a review through the API. Each rating setter updates its own error flag and then recomputes
 * whether the send button is enabled and how opaque it is, so both ratings must be above zero
 * before sending does anything. Initialize takes the order number and a success callback from
 * navigation data. SendFeedback builds a request with three entries and shows a loading dialog. On
 * a successful reply it shows a popup, pops the page and invokes the callback, and otherwise it
 * shows an alert or tracks the exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Feedback.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Order.Model;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.Feedback.ViewModel
{
    public class FeedbackViewModel:BaseViewModel
    {
        /// <summary>
        /// Set in Initialize and invoked with true only after a successful post and page pop; if it
        /// was never set, the invoke is skipped.
        /// </summary>
        public Action<bool> PerformCallback;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly ICommonMethodsService CommonMethodsService;
        /// <summary>
        /// Attached only to the service entry of the request; it stays null when Initialize
        /// receives no navigation data.
        /// </summary>
        private string OrderNumber { get; set; }

        public FeedbackViewModel(IApiResponseDeserializer _apiResponseDeserializer, ICommonMethodsService commonMethodsService)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CommonMethodsService = commonMethodsService;
            // Exceptions thrown while sending are caught inside SendFeedback, so none escape from
            // this async lambda.
            SendFeedbackCommand = new Command(async () =>
            {
                await SendFeedback();
            });
        }

        #region Properties

        private int _serviceRating;

        public int ServiceRating
        {
            get => _serviceRating;
            set
            {
                _serviceRating = value;                   
                // For example, 0 or a negative value marks the service rating as an error, and 3
                // clears the error.
                if (value > 0)
                {
                    IsErrorServiceRate = false;
                }
                else
                {
                    IsErrorServiceRate = true;
                }
                // Runs after the flag is updated because ButtonDisplay reads both error flags.
                ButtonDisplay();
                OnPropertyChanged(nameof(ServiceRating));
            }
        }

        private int _appRating;

        public int AppRating
        {
            get => _appRating;
            set
            {
                _appRating = value;                   
                if (value > 0)
                {
                    IsErrorAppRate = false;
                }
                else
                {
                    IsErrorAppRate = true;
                }
                ButtonDisplay();
                OnPropertyChanged(nameof(AppRating));
            }
        }

        private string _comments = string.Empty;

        public string Comments
        {
            get => _comments;
            set
            {
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            }
        }

        /// <summary>
        /// Starts true so the button stays disabled until a rating above zero is set, which matches
        /// the initial opacity of 0.3.
        /// </summary>
        private bool _isErrorServiceRate = true;

        public bool IsErrorServiceRate
        {
            get { return _isErrorServiceRate; }
            set
            {
                _isErrorServiceRate = value;
                OnPropertyChanged(nameof(IsErrorServiceRate));
            }
        }

        private bool _isErrorAppRate = true;

        public bool IsErrorAppRate
        {
            get { return _isErrorAppRate; }
            set
            {
                _isErrorAppRate = value;
                OnPropertyChanged(nameof(IsErrorAppRate));
            }
        }

        private bool _isButtonEnable;

        public bool IsButtonEnable
        {
            get { return _isButtonEnable; }
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged(nameof(IsButtonEnable));
            }
        }

        private double buttonOpacity = 0.3;

        public double ButtonOpacity
        {
            get { return buttonOpacity; }
            set
            {
                buttonOpacity = value;
                OnPropertyChanged(nameof(ButtonOpacity));
            }
        }

        public ICommand SendFeedbackCommand { get; set; }


        #endregion
        private async Task SendFeedback()
        {
            try
            {
                // Repeats the button check so that executing the command while the button is
                // disabled sends nothing.
                if (IsButtonEnable)
                {
                    FeedbackAttributes feedbackAttributes = new FeedbackAttributes();
                    // Three entries: a service rating carrying the order number, a platform
                    // rating, and a general comment with no rate set, whose text may be an empty
                    // string.
                    feedbackAttributes.Ratings = new List<FeedbackModel>()
                    {
                        new FeedbackModel() { Description = CommonMethodsService.GetRatingString(_serviceRating),Rate = _serviceRating, orderNo = OrderNumber,Type = "service" },
                        new FeedbackModel() { Description = CommonMethodsService.GetRatingString(_appRating),Rate = _appRating, Type = "platform" },
                        new FeedbackModel() { Description = Comments, Type = "generalComment", },
                    };

                    FeedbackRequestModel feedbackRequestModel = new FeedbackRequestModel();
                    feedbackRequestModel.Action = "postReview";
                    feedbackRequestModel.ClientId = Constants.CLIENT_ID;
                    feedbackRequestModel.DeviceId = Constants.DEVICE_ID; 
                    feedbackRequestModel.DeviceType = Constants.DEVICE_TYPE; 
                    feedbackRequestModel.Attributes = feedbackAttributes;

                    // Each exit path after this point hides the loader again, whether on success,
                    // on an HTTP failure or in the catch.
                    DialogService.ShowLoading("Saving...", MaskType.Black);

                    HttpResponseMessage response = await ApiManager.Review(feedbackRequestModel);
                    if (response.IsSuccessStatusCode)
                    {
                        // Hidden before deserializing, so the popup or alert that follows is not
                        // covered by the loader.
                        DialogService.HideLoading();
                        FeedbackResponseModel item = await ApiResponseDeserializer.GetResponseDeserialized<FeedbackResponseModel>(response);

                        if (item.IsSuccess)
                        {
                            NotificationPopup popup =new NotificationPopup(200)
                            {
                                Message = "Feedback success!",
                            };

                            // This call is not awaited, so the page is popped while the popup is
                            // still appearing.
                            PopupNavigation.Instance.PushAsync(popup);
                            
                            await NavigationService.PopAsync();
                            
                            PerformCallback?.Invoke(true);
                        }
                        else
                        {
                            // A failure reported by the server shows its message, and the page
                            // stays open so the user can try again.
                            await DialogService.ShowAlertAsync(item.Error.Message, "Message", "OK");
                        }

                    }
                    else
                    {
                        DialogService.HideLoading();

                        await DialogService.ShowAlertAsync("Something went wrong. Please try again!", "Error", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised during deserialization, hides the loader and
                // is tracked without showing the user an alert.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// For example, with ServiceRating 4 and AppRating 0, IsErrorAppRate is true, so the button
        /// is disabled at opacity 0.3.
        /// </summary>
        private void ButtonDisplay()
        {
            if (!IsErrorServiceRate && !IsErrorAppRate)
            {
                IsButtonEnable = true;
                ButtonOpacity = 1;
            }
            else
            {
                IsButtonEnable = false;
                ButtonOpacity = 0.3;
            }
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    // If the data is of another type, the as-cast yields null, the next line
                    // throws, and the empty catch leaves the order number and callback unset.
                    FeedbackNavigationData feedbackNavigationData = navigationData as FeedbackNavigationData;
                    OrderNumber = feedbackNavigationData.OrderNo;
                    PerformCallback = feedbackNavigationData.SuccessCallback;
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }
    }
}
