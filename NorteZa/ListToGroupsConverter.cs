using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>One run of consecutive items that ListToGroupsConverter makes; templates bind to List.</summary>
    public class ListGroup
    {
        public ListGroup(IList list)
        {
            List = list;
        }

        public IList List { get; }
    }

    /// <summary>
    /// Cuts a list into groups of ConverterParameter items (the last group may be shorter), so a
    /// grid can show one group per cell (ProductsGridVariantPage uses 4).
    /// </summary>
    public class ListToGroupsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable items))
            {
                return null;
            }
            var size = System.Convert.ToInt32(parameter ?? 1, CultureInfo.InvariantCulture);
            if (size < 1)
            {
                size = 1;
            }
            var groups = new List<ListGroup>();
            var current = new List<object>();
            foreach (var item in items)
            {
                current.Add(item);
                if (current.Count == size)
                {
                    groups.Add(new ListGroup(current));
                    current = new List<object>();
                }
            }
            if (current.Count > 0)
            {
                groups.Add(new ListGroup(current));
            }
            return groups;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
