/*
 * Holds one saved payment template as a bindable row for a Xamarin.Forms list. Each property
 * setter stores its value and raises OnPropertyChanged, inherited from BaseViewModel, without
 * first checking whether the value changed. CheckBoxBackgroundColor and CardOpacity have no
 * backing fields and are computed from IsChecked and IsCardEnabled. For that reason the setters of
 * those two flags also raise notifications for the computed properties.
 * MyTemplatesEditTemplateSelector chooses a row's DataTemplate from the same IsChecked flag.
 */
using System;

using NorteZa.Helpers.DIBaseViewModel;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.Model
{
    public class MyTemplateModel:BaseViewModel
    {
        /// <summary>
        /// Public field that the owner assigns. It is invoked at the end of every IsChecked set,
        /// even when the value is unchanged, and it is skipped when null.
        /// </summary>
        public Action RefreshCallBack;
        /// <summary>
        /// Plain auto-property: it raises no change notification, so a bound view won't see a
        /// change made after binding.
        /// </summary>
        public int TemplateId { get; set; }

        int _modeDetailId;
        public int ModeDetailId
        {
            set
            {
                _modeDetailId = value;
                OnPropertyChanged(nameof(ModeDetailId));
            }
            get
            {
                return _modeDetailId;
            }
        }

        int _modeId ;
        public int ModeId
        {
            set
            {
                _modeId = value;
                OnPropertyChanged(nameof(ModeId));
            }
            get
            {
                return _modeId;
            }
        }

        int _categoryId ;
        public int CategoryId
        {
            set
            {
                _categoryId = value;
                OnPropertyChanged(nameof(CategoryId));
            }
            get
            {
                return _categoryId;
            }
        }
        double _amount;

        public double Amount
        {
            set
            {
                _amount = value;
                OnPropertyChanged(nameof(Amount));
            }
            get
            {
                return _amount;
            }
        }

        string _title;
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

        string _description ;
        public string Description
        {
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
            get
            {
                return _description;
            }
        }

        string _phoneNumber ;
        public string PhoneNumber
        {
            set
            {
                _phoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
            }
            get
            {
                return _phoneNumber;
            }
        }

       
        bool _isChecked ;
        /// <summary>
        /// Setting this flag raises notifications for IsChecked and for CheckBoxBackgroundColor,
        /// then runs RefreshCallBack. The callback therefore runs after the notifications have
        /// fired.
        /// </summary>
        public bool IsChecked
        {
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                OnPropertyChanged(nameof(CheckBoxBackgroundColor));
                RefreshCallBack?.Invoke();
            }
            get
            {
                return _isChecked;
            }
        }

        string _iconSource ;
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

        /// <summary>
        /// The enabled check comes first, so a disabled card shows #ababab even when it is checked.
        /// An enabled and checked card gets #60ba46, and an enabled but unchecked card is
        /// transparent.
        /// </summary>
        public Color CheckBoxBackgroundColor
        {
            get
            {
                if (!IsCardEnabled)
                {
                    return Color.FromHex("#ababab");
                }
                else if(IsChecked)
                {
                    return Color.FromHex("#60ba46");
                }
                return Color.Transparent;
            }
        }

        bool _isCardEnabled;
        /// <summary>
        /// Its setter notifies CheckBoxBackgroundColor and CardOpacity as well, because both
        /// getters read this flag.
        /// </summary>
        public bool IsCardEnabled
        {
            set
            {
                _isCardEnabled = value;
                OnPropertyChanged(nameof(IsCardEnabled));
                OnPropertyChanged(nameof(CheckBoxBackgroundColor));
                OnPropertyChanged(nameof(CardOpacity));
            }
            get
            {
                return _isCardEnabled;
            }
        }

        /// <summary>
        /// Returns 0.5 for a disabled card and 1 for an enabled one; it has no setter.
        /// </summary>
        public double CardOpacity
        {
            get
            {
                if (!IsCardEnabled)
                {
                    return 0.5;
                }

                return 1;
            }
        }
    }

    /// <summary>
    /// Picks a row's template from the item's IsChecked state: EditTemplate when it is checked,
    /// ViewTemplate otherwise.
    /// </summary>
    public class MyTemplatesEditTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditTemplate { get; set; }
        public DataTemplate ViewTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
                // The item must be a MyTemplateModel: the direct cast throws for any other type,
                // and a null item throws when IsChecked is read.
                return ((MyTemplateModel)item).IsChecked ? EditTemplate : ViewTemplate;
        } 
    }

}
