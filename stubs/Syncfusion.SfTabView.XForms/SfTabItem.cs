// Stand-in for Syncfusion.SfTabView.XForms: one tab of an SfTabView.
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public class SfTabItem : Element
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), string.Empty);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
