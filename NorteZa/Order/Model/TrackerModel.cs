/*
 * Bindable model for one step in an order tracker. It holds the step's status text and time, icon,
 * colours, flags for current step, review and line display, a display order, and a nested
 * collection of tracker data. Each property stores the value and then raises a change
 * notification, so views bound to it update whenever code assigns a property.
 */
using System.Collections.ObjectModel;
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.Order.Model
{
    public  class TrackerModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields start at their defaults: null for the strings and the collection, false
        /// for the flags, zero for the order, and Color.Empty for both colours.
        /// </summary>
        private string statusDisplay;
        private string statusDateTime;
        private bool isLineAvailable;
        private string icon;
        private bool isCurrent;
        private bool isDisplayReview;
        private int displayOrder;
        private System.Drawing.Color textColor;
        private System.Drawing.Color boxColor;
        private ObservableCollection<TrackerDataModel> trackerData;


        /// <summary>
        /// Like every setter here, this one notifies even when the new value equals the old one.
        /// </summary>
        public bool IsCurrent
        {
            get => isCurrent;
            set
            {
                isCurrent = value;
                OnPropertyChanged(nameof(IsCurrent));
            }
        }
        public bool IsDisplayReview
        {
            get => isDisplayReview;
            set
            {
                isDisplayReview = value;
                OnPropertyChanged(nameof(IsDisplayReview));
            }
        }
        /// <summary>
        /// The value is stored as given; nothing in this class sorts by it or checks for
        /// duplicates.
        /// </summary>
        public int DisplayOrder
        {
            get => displayOrder;
            set
            {
                displayOrder = value;
                OnPropertyChanged(nameof(DisplayOrder));
            }
        }

        /// <summary>
        /// These colours are System.Drawing.Color values, not Xamarin.Forms.Color.
        /// </summary>
        public System.Drawing.Color BoxColor
        {
            get => boxColor;
            set
            {
                boxColor = value;
                OnPropertyChanged(nameof(BoxColor));
            }
        }

        /// <summary>
        /// Only replacing the whole collection raises a TrackerData notification. Adding or
        /// removing items is reported by the ObservableCollection's own CollectionChanged event
        /// instead.
        /// </summary>
        public ObservableCollection<TrackerDataModel> TrackerData
        {
            get => trackerData;
            set
            {
                trackerData = value;
                OnPropertyChanged(nameof(TrackerData));
            }
        }

        public System.Drawing.Color TextColor
        {
            get => textColor;
            set
            {
                textColor = value;
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public string StatusDisplay
        {
            get => statusDisplay;
            set
            {
                statusDisplay = value;
                OnPropertyChanged(nameof(StatusDisplay));
            }
        }

        /// <summary>
        /// Kept as display text; this class does no date parsing or culture formatting.
        /// </summary>
        public string StatusDateTime
        {
            get => statusDateTime;
            set
            {
                statusDateTime = value;
                OnPropertyChanged(nameof(StatusDateTime));
            }
        }

        public bool IsLineAvailable
        {
            get => isLineAvailable;
            set
            {
                isLineAvailable = value;
                OnPropertyChanged(nameof(IsLineAvailable));
            }
        }


        public string Icon
        {
            get => icon;
            set
            {
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
    }
}
