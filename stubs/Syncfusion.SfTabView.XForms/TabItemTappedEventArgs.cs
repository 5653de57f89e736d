// Stand-in for Syncfusion.SfTabView.XForms: arguments of SfTabView.TabItemTapped; a handler sets
// Cancel to keep the current tab.
using System;

namespace Syncfusion.XForms.TabView
{
    public class TabItemTappedEventArgs : EventArgs
    {
        public TabItemTappedEventArgs(SfTabItem tabItem)
        {
            TabItem = tabItem;
        }

        public SfTabItem TabItem { get; }

        public bool Cancel { get; set; }
    }
}
