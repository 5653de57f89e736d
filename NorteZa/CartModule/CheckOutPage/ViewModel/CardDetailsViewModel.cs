/*
 * Amount and the payment object come from the AfterCheckoutNavigationModel set in
 * PreInitializeParameters. Pay runs only when that payment object exists, and a pressed flag
 * ignores taps while one is in progress. After all fields validate, it writes the token and
 * transaction reference into that same navigation object and hands it to the SuccessPopup. Name,
 * expiry and security code are only validated; this code does not copy them into the navigation
 * data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.PartialViews.Popups.PaymentResultPopups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Card holder and card details. The number is checked here (length and Luhn digit) and only
    /// its last four digits travel on, as the payment token; the SuccessPopup then opens the
    /// thank-you page, which asks the server for the payment result (payment-service/makepayment).
    /// </summary>
    public class CardDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Null when the navigation data has another type; Amount then reads 0 and Pay does
        /// nothing.
        /// </summary>
        private AfterCheckoutNavigationModel navData;
        private string _firstName;
        private string _lastName;
        private string _cardNumber;
        private string _expiryMonth;
        private string _expiryYear;
        private string _securityCode;
        private bool _isFirstNameError;
        private bool _isLastNameError;
        private bool _isCardNumberError;
        private bool _isMonthError;
        private bool _isYearError;
        private bool _isSecurityCodeError;
        /// <summary>
        /// Guards ExecutePay against a second tap while the first is awaiting. It is cleared in
        /// finally.
        /// </summary>
        private bool wasPressed;

        public CardDetailsViewModel()
        {
            ICommandPay = new Command(async () => await ExecutePay());
            ICommandCancel = new Command(async () => await NavigationService.PopAsync());
        }

        #region Properties

        public ICommand ICommandPay { get; set; }
        public ICommand ICommandCancel { get; set; }

        /// <summary>
        /// Any missing level in the chain gives 0.
        /// </summary>
        public double Amount => navData?.CheckoutNavData?.payment?.amount ?? 0;

        public string FirstName { get { return _firstName; } set { _firstName = value; OnPropertyChanged(); } }
        public string LastName { get { return _lastName; } set { _lastName = value; OnPropertyChanged(); } }
        public string CardNumber { get { return _cardNumber; } set { _cardNumber = value; OnPropertyChanged(); } }
        public string ExpiryMonth { get { return _expiryMonth; } set { _expiryMonth = value; OnPropertyChanged(); } }
        public string ExpiryYear { get { return _expiryYear; } set { _expiryYear = value; OnPropertyChanged(); } }
        public string SecurityCode { get { return _securityCode; } set { _securityCode = value; OnPropertyChanged(); } }
        public bool IsFirstNameError { get { return _isFirstNameError; } set { _isFirstNameError = value; OnPropertyChanged(); } }
        public bool IsLastNameError { get { return _isLastNameError; } set { _isLastNameError = value; OnPropertyChanged(); } }
        public bool IsCardNumberError { get { return _isCardNumberError; } set { _isCardNumberError = value; OnPropertyChanged(); } }
        public bool IsMonthError { get { return _isMonthError; } set { _isMonthError = value; OnPropertyChanged(); } }
        public bool IsYearError { get { return _isYearError; } set { _isYearError = value; OnPropertyChanged(); } }
        public bool IsSecurityCodeError { get { return _isSecurityCodeError; } set { _isSecurityCodeError = value; OnPropertyChanged(); } }

        #endregion

        public override Task PreInitializeParameters(object navigationData)
        {
            navData = navigationData as AfterCheckoutNavigationModel;
            // Amount is computed from navData, so it is raised once navData is set.
            OnPropertyChanged(nameof(Amount));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks every field and sets its error flag; an expiry in the past fails the month.
        /// </summary>
        public bool ValidateFields()
        {
            // Spaces, dashes and other non-digits are dropped before the length and Luhn checks. A
            // null number is read as empty and fails.
            string digits = new string((CardNumber ?? "").Where(char.IsDigit).ToArray());
            IsFirstNameError = string.IsNullOrWhiteSpace(FirstName);
            IsLastNameError = string.IsNullOrWhiteSpace(LastName);
            // Between 13 and 19 digits, and the Luhn check must pass.
            IsCardNumberError = digits.Length < 13 || digits.Length > 19 || !LuhnValid(digits);
            // Only whole numbers from 1 to 12 are valid months.
            bool monthOk = int.TryParse(ExpiryMonth, out int month) && month >= 1 && month <= 12;
            bool yearOk = int.TryParse(ExpiryYear, out int year);
            // One- and two-digit years are read as years in the 2000s by adding 2000.
            if (yearOk && year < 100)
            {
                year += 2000;
            }
            // A year before the current year is an error; the current year itself passes.
            IsYearError = !yearOk || year < DateTime.Today.Year;
            // Within the current year, a month before this month is an error. When the year is
            // already wrong, the month is judged only by its 1 to 12 range.
            IsMonthError = !monthOk || (!IsYearError && year == DateTime.Today.Year && month < DateTime.Today.Month);
            // Three or four digits, and digits only.
            IsSecurityCodeError = string.IsNullOrEmpty(SecurityCode) || !SecurityCode.All(char.IsDigit) || SecurityCode.Length < 3 || SecurityCode.Length > 4;
            // Every flag is set before this return, so all the bad fields show at once.
            return !(IsFirstNameError || IsLastNameError || IsCardNumberError || IsMonthError || IsYearError || IsSecurityCodeError);
        }

        /// <summary>
        /// Luhn check. From the rightmost digit leftwards, every second digit is doubled, and 9 is
        /// taken off any result over 9. The number is valid when the total is a multiple of 10. For
        /// "18": 8 is added as is, 1 doubles to 2, total 10, so it is valid.
        /// </summary>
        public static bool LuhnValid(string digits)
        {
            int sum = 0;
            bool doubleIt = false;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                // The caller passes digits only, so this gives 0 to 9.
                int d = digits[i] - '0';
                if (doubleIt)
                {
                    d *= 2;
                    if (d > 9)
                    {
                        // Taking off 9 is the same as adding the two digits of the product: 7
                        // doubled is 14, and 1 + 4 = 5 = 14 - 9.
                        d -= 9;
                    }
                }
                sum += d;
                doubleIt = !doubleIt;
            }
            // An empty string sums to 0, so the length test is what makes it fail.
            return digits.Length > 0 && sum % 10 == 0;
        }

        private async Task ExecutePay()
        {
            // Without a payment object the tap is ignored silently.
            if (wasPressed || navData?.CheckoutNavData?.payment == null)
            {
                return;
            }
            wasPressed = true;
            try
            {
                if (!ValidateFields())
                {
                    return;
                }
                // Validation passed, so CardNumber is not null and has at least 13 digits, which
                // keeps the Substring below in range.
                string digits = new string(CardNumber.Where(char.IsDigit).ToArray());
                // A number ending in 1234 gives "card-1234".
                navData.CheckoutNavData.payment.payToken = "card-" + digits.Substring(digits.Length - 4);
                // The order number doubles as the transaction reference.
                navData.CheckoutNavData.payment.transactionReference = navData.CheckoutNavData.orderNo;
                // The popup gets the same navData object, now carrying the token.
                await PopupNavigation.Instance.PushAsync(new SuccessPopup(navData));
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                // Cleared on every path, including a failed validation, so the user can fix the
                // fields and tap again.
                wasPressed = false;
            }
        }
    }
}
