// Stand-in for DLToolkit.Forms.Controls.FlowListView (DLToolkit.Forms.Controls.FlowListView): a
// ListView that lays FlowItemsSource out in rows of FlowColumnCount items. The rows become the
// ListView's ItemsSource and are rebuilt when the items or the column count change; each row's
// cell holds one view for each item, made from FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            propertyChanged: (b, o, n) => ((FlowListView)b).RebuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null);

        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(
            nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView), null);

        public FlowListView()
        {
            ItemTapped += OnRowTapped;
            ItemTemplate = new DataTemplate(() => new RowCell(this));
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>The template of one item (one column of a row).</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>Executed with the tapped item (not the row).</summary>
        public ICommand FlowItemTappedCommand
        {
            get => (ICommand)GetValue(FlowItemTappedCommandProperty);
            set => SetValue(FlowItemTappedCommandProperty, value);
        }

        private void OnFlowItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnFlowItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnFlowItemsCollectionChanged;
            }

            RebuildRows();
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildRows();
        }

        private void RebuildRows()
        {
            IEnumerable items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }

            int columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            var rows = new List<IList<object>>();
            List<object> row = null;
            foreach (object item in items)
            {
                if (row == null || row.Count == columns)
                {
                    row = new List<object>(columns);
                    rows.Add(row);
                }

                row.Add(item);
            }

            ItemsSource = rows;
        }

        private void OnRowTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped row stands for its item only when the row has a single column.
            if (e.Item is IList<object> row && row.Count == 1)
            {
                ICommand command = FlowItemTappedCommand;
                if (command != null && command.CanExecute(row[0]))
                {
                    // In DLToolkit's FlowListView, a tap on any column runs the command with that
                    // item; here a row of two or more columns runs nothing.
                    command.Execute(row[0]);
                }
            }
        }

        /// <summary>A row: one column for each item, each the FlowColumnTemplate's view bound to its item.</summary>
        private sealed class RowCell : ViewCell
        {
            private readonly FlowListView owner;

            public RowCell(FlowListView owner)
            {
                this.owner = owner;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var items = BindingContext as IList<object> ?? (BindingContext == null ? new List<object>() : new List<object> { BindingContext });
                var grid = new Grid { ColumnSpacing = 0 };
                for (int i = 0; i < items.Count; i++)
                {
                    DataTemplate template = owner.FlowColumnTemplate is DataTemplateSelector selector ? selector.SelectTemplate(items[i], owner) : owner.FlowColumnTemplate;
                    View view = template?.CreateContent() as View ?? new Label { Text = items[i]?.ToString() };
                    view.BindingContext = items[i];
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    Grid.SetColumn(view, i);
                    grid.Children.Add(view);
                }

                View = grid;
            }
        }
    }
}
