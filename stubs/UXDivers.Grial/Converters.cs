// Stand-in for UXDivers.Grial: value converters and the bool-member template selector.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Maps true to TrueValue and false (or anything else) to FalseValue; XAML gives T with x:TypeArguments.</summary>
    public class BooleanToObjectConverter<T> : IValueConverter
    {
        public T TrueValue { get; set; }

        public T FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueValue);
        }
    }

    /// <summary>Upper-cases the text form of the value.</summary>
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper(culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>Picks TrueDataTemplate or FalseDataTemplate from the bool property MemberName of the item.</summary>
    public class BoolMemberTemplateSelector : DataTemplateSelector
    {
        public string MemberName { get; set; }

        public DataTemplate TrueDataTemplate { get; set; }

        public DataTemplate FalseDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var property = item == null || MemberName == null ? null : item.GetType().GetProperty(MemberName);
            var flag = property?.GetValue(item) is bool value && value;
            return flag ? TrueDataTemplate : FalseDataTemplate;
        }
    }
}
