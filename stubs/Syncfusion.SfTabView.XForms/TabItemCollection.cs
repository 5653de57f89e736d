// Stand-in for Syncfusion.SfTabView.XForms: the Items collection of SfTabView. Items added here
// get the tab view as parent, so they share its binding context and resources.
using System.Collections.ObjectModel;
using Syncfusion.XForms.TabView;

namespace Syncfusion.SfTabView.XForms
{
    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
        private readonly Syncfusion.XForms.TabView.SfTabView _owner;

        public TabItemCollection(Syncfusion.XForms.TabView.SfTabView owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, SfTabItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
        }

        protected override void SetItem(int index, SfTabItem item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = _owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Parent = null;
            }
            base.ClearItems();
        }
    }
}
