// Stand-in for Syncfusion.SfTabView.XForms: SfTabView keeps its tab items and the selected index.
// Nothing is drawn, so no tab is ever tapped on screen.
using System;
using Syncfusion.SfTabView.XForms;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    [ContentProperty("Items")]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay);

        public SfTabView()
        {
            Items = new TabItemCollection(this);
        }

        public TabItemCollection Items { get; }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public event EventHandler<TabItemTappedEventArgs> TabItemTapped;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
        }
    }
}
