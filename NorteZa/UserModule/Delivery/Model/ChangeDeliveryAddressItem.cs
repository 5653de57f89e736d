using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// One saved address as a row of the change delivery location list (the row template is
    /// built in ChangeDeliveryLocation.LoadDataTemplate): who receives it, its label, whether it
    /// is picked, and whether it is the default (a default address cannot be deleted).
    /// </summary>
    public class ChangeDeliveryAddressItem : ObservableObject
    {
        private bool _isChecked;

        public ChangeDeliveryAddressItem(DeliveryAttributes address)
        {
            Address = address;
        }

        public DeliveryAttributes Address { get; }
        public string Recipient => Address?.recepientName;
        public string AddressType => Address?.label;
        public bool IsDefaultFlag => Address?.isDefault == true;
        public bool IsVisibleDelivery { get; set; } = true;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(BackgroundColor));
            }
        }

        /// <summary>
        /// The picked row is green, the others grey.
        /// </summary>
        public Color BackgroundColor => IsChecked ? Color.FromHex("#60BA46") : Color.FromHex("#9B9B9B");
    }
}
