// Stand-in for Syncfusion.SfAutoComplete.XForms: a text box that keeps its text, raises
// ValueChanged when the text changes, Completed on the return key (SendCompleted) and filters
// DataSource by the text into FilteredItems using SuggestionMode. Nothing is drawn, so there is
// no drop-down to pick from.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.XForms.AutoComplete;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    /// <summary>
    /// Keeps the control's settings as bindable properties and draws nothing, so the watermark,
    /// colors, font, box placement, item height and AutoCompleteMode are stored but have no effect,
    /// unlike Syncfusion's control, which shows a suggestion drop-down. A Text change refilters
    /// DataSource into FilteredItems and then raises ValueChanged. A DataSource or SuggestionMode
    /// change only refilters. A non-null SelectedItem is written into Text, which runs the same
    /// path.
    /// </summary>
    public class SfAutoComplete : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete), null,
                propertyChanged: OnFilterInputChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), string.Empty,
                BindingMode.TwoWay, propertyChanged: OnTextChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfAutoComplete), null,
                BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        public static readonly BindableProperty SuggestionModeProperty =
            BindableProperty.Create(nameof(SuggestionMode), typeof(SuggestionMode), typeof(SfAutoComplete),
                SuggestionMode.Contains, propertyChanged: OnFilterInputChanged);

        public static readonly BindableProperty AutoCompleteModeProperty =
            BindableProperty.Create(nameof(AutoCompleteMode), typeof(AutoCompleteMode), typeof(SfAutoComplete),
                AutoCompleteMode.SuggestAppend);

        public static readonly BindableProperty SuggestionBoxPlacementProperty =
            BindableProperty.Create(nameof(SuggestionBoxPlacement), typeof(SuggestionBoxPlacement),
                typeof(SfAutoComplete), SuggestionBoxPlacement.Bottom);

        public static readonly BindableProperty DropDownItemHeightProperty =
            BindableProperty.Create(nameof(DropDownItemHeight), typeof(double), typeof(SfAutoComplete), 40d);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfAutoComplete), string.Empty);

        public static readonly BindableProperty WatermarkColorProperty =
            BindableProperty.Create(nameof(WatermarkColor), typeof(Color), typeof(SfAutoComplete), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfAutoComplete), Color.Default);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfAutoComplete));

        private IReadOnlyList<object> _filteredItems = Array.Empty<object>();

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SuggestionMode SuggestionMode
        {
            get => (SuggestionMode)GetValue(SuggestionModeProperty);
            set => SetValue(SuggestionModeProperty, value);
        }

        public AutoCompleteMode AutoCompleteMode
        {
            get => (AutoCompleteMode)GetValue(AutoCompleteModeProperty);
            set => SetValue(AutoCompleteModeProperty, value);
        }

        public SuggestionBoxPlacement SuggestionBoxPlacement
        {
            get => (SuggestionBoxPlacement)GetValue(SuggestionBoxPlacementProperty);
            set => SetValue(SuggestionBoxPlacementProperty, value);
        }

        public double DropDownItemHeight
        {
            get => (double)GetValue(DropDownItemHeightProperty);
            set => SetValue(DropDownItemHeightProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public Color WatermarkColor
        {
            get => (Color)GetValue(WatermarkColorProperty);
            set => SetValue(WatermarkColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// The DataSource items that match Text under SuggestionMode, in DataSource order.
        /// </summary>
        public IReadOnlyList<object> FilteredItems => _filteredItems;

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public event EventHandler Completed;

        /// <summary>
        /// The keyboard's search (return) key, as the platform raises it.
        /// </summary>
        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }

        private void Refilter()
        {
            _filteredItems = SuggestionFilter.Filter(DataSource, Text, SuggestionMode);
            OnPropertyChanged(nameof(FilteredItems));
        }

        private static void OnFilterInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfAutoComplete)bindable).Refilter();
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var autoComplete = (SfAutoComplete)bindable;
            autoComplete.Refilter();
            autoComplete.ValueChanged?.Invoke(autoComplete, new ValueChangedEventArgs((string)newValue));
        }

        // A chosen item shows its text in the box, like picking it from the suggestions.
        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                ((SfAutoComplete)bindable).Text = newValue.ToString();
            }
        }
    }
}
