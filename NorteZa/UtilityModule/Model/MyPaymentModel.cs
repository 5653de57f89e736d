/*
 * Holds one editable payment row for binding: the fixed details are plain auto-properties set once
 * when the row is built, while Amount, IsErrorAmountVisible and ErrorMessage raise PropertyChanged
 * on every set, so the entry text and its error line refresh whenever they are assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// A row of My Payments, built from a stored payment. Amount is the editable text of the
    /// amount; MinValue and MaxValue bound it, with 0 and 0 meaning no limit.
    /// </summary>
    public class MyPaymentModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string PaymentModeDetailsId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PhoneNumber { get; set; }
        public string IconSource { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        /// <summary>
        /// Kept as text, so whatever the entry holds is stored unchanged, including partial input
        /// such as "12.".
        /// </summary>
        private string amount;
        public string Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                OnPropertyChanged();
            }
        }

        private bool isErrorAmountVisible;
        public bool IsErrorAmountVisible
        {
            get { return isErrorAmountVisible; }
            set
            {
                isErrorAmountVisible = value;
                OnPropertyChanged();
            }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises the event
        /// for itself without passing a string; with no subscribers the null-conditional call does
        /// nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
