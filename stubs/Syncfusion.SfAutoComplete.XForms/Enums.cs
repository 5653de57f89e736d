// Stand-in for Syncfusion.SfAutoComplete.XForms: the enums the app names.
namespace Syncfusion.SfAutoComplete.XForms
{
    public enum SuggestionMode
    {
        Contains
    }

    public enum AutoCompleteMode
    {
        SuggestAppend
    }

    public enum SuggestionBoxPlacement
    {
        Bottom
    }
}
