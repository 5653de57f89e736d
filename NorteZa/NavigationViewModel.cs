/*
 * Supplies fixed sample data to the navigation pages: three categories, a header category and the
 * item the user selected. Items and Category are get-only and built once in the constructor. Only
 * SelectedItem raises PropertyChanged, so it is the one value bindings see change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// The categories of the navigation lists and dashboards, and the one the user selected. The
    /// pages pass their XAML file's name (e.g. "FlatDashboardPage.xaml"); all get the same sample.
    /// </summary>
    public class NavigationViewModel : INotifyPropertyChanged
    {
        NavigationItemData selectedItem;

        public NavigationViewModel(string pageName)
        {
            // Items is a plain List filled once here; later changes to it would not reach bound
            // views.
            Items = new List<NavigationItemData>
            {
                new NavigationItemData { Name = "Fruit", Description = "Fresh fruit from local farms", Icon = "\uE8F0", BackgroundColor = Color.FromHex("#E91E63"), BackgroundImage = "category_01.jpg", ItemCount = 12 },
                new NavigationItemData { Name = "Bakery", Description = "Bread and pastries baked daily", Icon = "\uE871", BackgroundColor = Color.FromHex("#7C4DFF"), BackgroundImage = "category_02.jpg", ItemCount = 8 },
                new NavigationItemData { Name = "Dairy", Description = "Milk, cheese and yoghurt", Icon = "\uE8CC", BackgroundColor = Color.FromHex("#00BCD4"), BackgroundImage = "category_03.jpg", ItemCount = 5 },
            };
            Category = new NavigationItemData { Name = "Groceries", Icon = "\uE8B0" };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The category whose items are listed (NavigationCardsDescriptionListPage's header).</summary>
        public NavigationItemData Category { get; }

        public List<NavigationItemData> Items { get; }

        public NavigationItemData SelectedItem
        {
            get => selectedItem;
            set
            {
                // Setting the item already selected raises no event, e.g. when the same row is
                // tapped twice.
                if (selectedItem != value)
                {
                    selectedItem = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the SelectedItem setter
        /// reports "SelectedItem".
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
