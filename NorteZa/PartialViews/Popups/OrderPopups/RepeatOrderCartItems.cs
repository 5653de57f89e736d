/*
 * Holds one line of a repeated order for display as four string parts. Each setter raises change
 * notification for its own property and for the joined Item text, so a bound view refreshes the
 * whole line when any part changes.
 */
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    public class RepeatOrderCartItems : BaseViewModel
    {
        string _itemNumber;
        string _itemName;
        string _itemAmount;
        string _itemPrice;

        public string ItemNumber
        {
            get { return _itemNumber; }
            set { _itemNumber = value; OnPropertyChanged(nameof(ItemNumber)); OnPropertyChanged(nameof(Item)); }
        }

        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; OnPropertyChanged(nameof(ItemName)); OnPropertyChanged(nameof(Item)); }
        }

        public string ItemAmount
        {
            get { return _itemAmount; }
            set { _itemAmount = value; OnPropertyChanged(nameof(ItemAmount)); OnPropertyChanged(nameof(Item)); }
        }

        public string ItemPrice
        {
            get { return _itemPrice; }
            set { _itemPrice = value; OnPropertyChanged(nameof(ItemPrice)); OnPropertyChanged(nameof(Item)); }
        }

        /// <summary>
        /// Null parts join as empty text, so separators stay. For example, "3", "Soup", "2" and
        /// "9.50" give "3. Soup - 2 - 9.50".
        /// </summary>
        public string Item  =>  ItemNumber + ". " + ItemName + " - " + ItemAmount + " - " + ItemPrice;
    }
}
