/*
 * Holds the texts and the selection flag for a bindable add-to-payment view: a title, subtitle,
 * icon, caption, two key labels, two value labels, terms text and a template-selected flag. Each
 * setter stores its value and raises OnPropertyChanged with its own name only, because no property
 * here is computed from another. The setters do not check for equality, so assigning the same
 * value again raises the event again.
 */
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityAddToPaymentModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields; the strings stay null and the flag stays false until their properties
        /// are set.
        /// </summary>
        private string _title;
        private string _subTitle;
        private string _iconSource;
        private string _caption;
        private string _key1Label;
        private string _key2Label;
        private string _value1Label;
        private string _value2Label;
        private string _termsDescription;
        private bool _isTemplateSelected;
       

        public string Title
        {
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
            get
            {
                return _title;
            }
        }
        /// <summary>
        /// Unlike MyTemplateModel.IsChecked, this flag notifies only itself and runs no callback.
        /// </summary>
        public bool IsTemplateSelected
        {
            set
            {
                _isTemplateSelected = value;
                OnPropertyChanged(nameof(IsTemplateSelected));
            }
            get
            {
                return _isTemplateSelected;
            }
        }


        public string SubTitle
        {
            set
            {
                _subTitle = value;
                OnPropertyChanged(nameof(SubTitle));
            }
            get
            {
                return _subTitle;
            }
        }
        public string IconSource
        {
            set
            {
                _iconSource = value;
                OnPropertyChanged(nameof(IconSource));
            }
            get
            {
                return _iconSource;
            }
        }
        public string Caption
        {
            set
            {
                _caption = value;
                OnPropertyChanged(nameof(Caption));
            }
            get
            {
                return _caption;
            }
        }
        /// <summary>
        /// Key1Label, Key2Label, Value1Label and Value2Label are independent properties, and
        /// nothing here ties a key to a value. A binding must name each one.
        /// </summary>
        public string Key1Label
        {
            set
            {
                _key1Label = value;
                OnPropertyChanged(nameof(Key1Label));
            }
            get
            {
                return _key1Label;
            }
        }

        public string Key2Label
        {
            set
            {
                _key2Label = value;
                OnPropertyChanged(nameof(Key2Label));
            }
            get
            {
                return _key2Label;
            }
        }
        public string Value1Label
        {
            set
            {
                _value1Label = value;
                OnPropertyChanged(nameof(Value1Label));
            }
            get
            {
                return _value1Label;
            }
        }

        public string Value2Label
        {
            set
            {
                _value2Label = value;
                OnPropertyChanged(nameof(Value2Label));
            }
            get
            {
                return _value2Label;
            }
        }

        /// <summary>
        /// A null value notifies like any other value; no default text is put in its place.
        /// </summary>
        public string TermsDescription
        {
            set
            {
                _termsDescription = value;
                OnPropertyChanged(nameof(TermsDescription));
            }
            get
            {
                return _termsDescription;
            }
        }


    }
}
