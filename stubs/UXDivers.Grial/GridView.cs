// Stand-in for UXDivers.Grial: GridView, a Grid that lays out one templated view per item in ColumnCount columns.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class GridView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null,
                propertyChanged: (b, o, n) =>
                {
                    var grid = (GridView)b;
                    ItemViews.Watch(o, n, grid.OnCollectionChanged);
                    grid.Rebuild();
                });

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridView), null,
                propertyChanged: (b, o, n) => ((GridView)b).Rebuild());

        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(GridView), 2,
                propertyChanged: (b, o, n) => ((GridView)b).Rebuild());

        public static readonly BindableProperty ItemHeightAutoProperty =
            BindableProperty.Create(nameof(ItemHeightAuto), typeof(bool), typeof(GridView), false,
                propertyChanged: (b, o, n) => ((GridView)b).Rebuild());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        /// <summary>When true rows size to their items; otherwise rows share the height equally.</summary>
        public bool ItemHeightAuto
        {
            get => (bool)GetValue(ItemHeightAutoProperty);
            set => SetValue(ItemHeightAutoProperty, value);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();

            var columns = Math.Max(1, ColumnCount);
            for (var c = 0; c < columns; c++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var views = ItemViews.Create(ItemsSource, ItemTemplate, this);
            var rows = (views.Count + columns - 1) / columns;
            for (var r = 0; r < rows; r++)
            {
                RowDefinitions.Add(new RowDefinition { Height = ItemHeightAuto ? GridLength.Auto : GridLength.Star });
            }
            for (var i = 0; i < views.Count; i++)
            {
                Children.Add(views[i], i % columns, i / columns);
            }
        }
    }
}
