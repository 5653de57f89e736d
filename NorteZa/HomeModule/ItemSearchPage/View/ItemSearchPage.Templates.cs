using Xamarin.Forms;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    /// <summary>
    /// Item row template of the search list: the card built by aga (ItemSearchPage.g.cs), which
    /// finds the page and its converters through the values given here.
    /// </summary>
    public partial class ItemSearchPage
    {
        private object LoadItemTemplate()
        {
            return new aga(this).LoadDataTemplate();
        }

        private sealed partial class aga
        {
            private readonly object[] parentValues;

            internal aga(params object[] parentValues)
            {
                this.parentValues = parentValues;
            }
        }
    }
}
