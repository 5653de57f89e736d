// Stand-in for UXDivers.Grial: shared helper that turns items into views for GridView and Repeater.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    internal static class ItemViews
    {
        /// <summary>Builds one view per item from the template (or a selector); without a template a Label shows the item.</summary>
        public static List<View> Create(IEnumerable items, DataTemplate template, BindableObject container)
        {
            var views = new List<View>();
            if (items == null)
            {
                return views;
            }
            foreach (var item in items)
            {
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
                var content = chosen?.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                views.Add(view);
            }
            return views;
        }

        /// <summary>Moves the collection-changed subscription from the old source to the new one.</summary>
        public static void Watch(object oldSource, object newSource, NotifyCollectionChangedEventHandler handler)
        {
            if (oldSource is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= handler;
            }
            if (newSource is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += handler;
            }
        }
    }
}
