// Stand-in for UXDivers.Grial: Repeater, a scrolling strip with one templated view per item of ItemsSource.
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A ScrollView (its Orientation picks the direction) around a StackLayout that holds the item
    /// views. ItemSize, when set, is each item's width (horizontal) or height (vertical).
    /// </summary>
    public class Repeater : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), null,
                propertyChanged: (b, o, n) =>
                {
                    var repeater = (Repeater)b;
                    ItemViews.Watch(o, n, repeater.OnCollectionChanged);
                    repeater.Rebuild();
                });

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Repeater), null,
                propertyChanged: (b, o, n) => ((Repeater)b).Rebuild());

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Repeater), 6d,
                propertyChanged: (b, o, n) => ((Repeater)b).stack.Spacing = (double)n);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(Repeater), -1d,
                propertyChanged: (b, o, n) => ((Repeater)b).ApplyItemSize());

        public static readonly BindableProperty ScrollPaddingProperty =
            BindableProperty.Create(nameof(ScrollPadding), typeof(Thickness), typeof(Repeater), default(Thickness),
                propertyChanged: (b, o, n) => ((Repeater)b).stack.Padding = (Thickness)n);

        public static readonly BindableProperty ScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(Repeater), ScrollBarVisibility.Default,
                propertyChanged: (b, o, n) =>
                {
                    var repeater = (Repeater)b;
                    repeater.HorizontalScrollBarVisibility = (ScrollBarVisibility)n;
                    repeater.VerticalScrollBarVisibility = (ScrollBarVisibility)n;
                });

        readonly StackLayout stack = new StackLayout { Spacing = 6d };

        public Repeater()
        {
            Content = stack;
        }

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

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public Thickness ScrollPadding
        {
            get => (Thickness)GetValue(ScrollPaddingProperty);
            set => SetValue(ScrollPaddingProperty, value);
        }

        public ScrollBarVisibility ScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty);
            set => SetValue(ScrollBarVisibilityProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == OrientationProperty.PropertyName)
            {
                stack.Orientation = Orientation == ScrollOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
                ApplyItemSize();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            stack.Children.Clear();
            foreach (var view in ItemViews.Create(ItemsSource, ItemTemplate, this))
            {
                stack.Children.Add(view);
            }
            ApplyItemSize();
        }

        void ApplyItemSize()
        {
            if (ItemSize < 0)
            {
                return;
            }
            foreach (var view in stack.Children)
            {
                if (stack.Orientation == StackOrientation.Horizontal)
                {
                    view.WidthRequest = ItemSize;
                }
                else
                {
                    view.HeightRequest = ItemSize;
                }
            }
        }
    }
}
