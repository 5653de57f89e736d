// Stand-in for Syncfusion.SfAutoComplete.XForms: the suggestion filter behind
// SfAutoComplete.FilteredItems, in the Syncfusion.XForms.AutoComplete namespace the app names.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.SfAutoComplete.XForms;

namespace Syncfusion.XForms.AutoComplete
{
    public static class SuggestionFilter
    {
        /// <summary>
        /// Items of source whose text matches text under mode, ignoring case. Empty text matches
        /// nothing, as no suggestions show before typing.
        /// </summary>
        public static IReadOnlyList<object> Filter(IEnumerable source, string text, SuggestionMode mode)
        {
            var matches = new List<object>();
            if (source == null || string.IsNullOrEmpty(text))
            {
                return matches;
            }
            foreach (var item in source)
            {
                var itemText = item?.ToString() ?? string.Empty;
                if (Matches(itemText, text, mode))
                {
                    matches.Add(item);
                }
            }
            return matches;
        }

        private static bool Matches(string itemText, string text, SuggestionMode mode)
        {
            switch (mode)
            {
                case SuggestionMode.Contains:
                    return itemText.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                default:
                    return false;
            }
        }
    }
}
