// Stand-in for Syncfusion.SfAutoComplete.XForms: arguments of SfAutoComplete.ValueChanged; Value
// is the new text.
using System;

namespace Syncfusion.SfAutoComplete.XForms
{
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
