// Stand-in for Syncfusion.SfComboBox.XForms: arguments of SfComboBox.SelectionChanged; Value is
// the newly selected item.
using System;

namespace Syncfusion.XForms.ComboBox
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
