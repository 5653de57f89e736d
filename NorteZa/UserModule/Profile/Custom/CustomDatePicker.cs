/*
 * A date picker that can show no date. NullDate mirrors Date. While NullDate is null, the display
 * format is swapped for the text "optional" and the real format is kept aside, then restored once
 * a date is set.
 */
using System;
using Xamarin.Forms;

namespace NorteZa.UserModule.Profile.Custom
{
    public class CustomDatePicker : DatePicker
    {
        private string _format;

        /// <summary>
        /// Two-way by default, so a date picked in the control flows back to the bound nullable
        /// value, and a change from the binding runs UpdateDate through the callback.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(propertyName:nameof(NullDate), returnType: typeof(DateTime?),
            declaringType: typeof(CustomDatePicker), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomDatePicker)bindable).UpdateDate());

        public DateTime? NullDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set
            {
                SetValue(NullableDateProperty, value);
                UpdateDate();
            }
        }

        private void UpdateDate()
        {
            if (NullDate == null)
            {
                // The real format is saved only once, so repeated null updates don't overwrite it
                // with "optional".
                if (_format == null)
                    _format = Format;
                Format = "optional";
            }
            else
            {
                if (_format != null)
                {
                    Format = _format;
                    _format = null;
                }
                Date = NullDate.Value;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateDate();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Any change of Date is copied into NullDate, so picking a date leaves the empty state
            // and restores the saved format.
            if (propertyName == "Date")
            {
                NullDate = Date;
            }
        }
    }
}
