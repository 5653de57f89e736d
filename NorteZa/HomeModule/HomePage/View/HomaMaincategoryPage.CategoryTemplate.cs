/*
 * Builds the visual row for each category item in code rather than XAML: a horizontal pair of a
 * name label bound to the item's "name" property and a fixed icon glyph, with a one-pixel grey
 * separator below. The icon's font family is looked up through FindStaticResource, which searches
 * the page's resources first and then the application's.
 */
using NorteZa.Helpers.Behaviours;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Order.View;
using SkiaSharp;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.BadgeView;
using NorteZa.Resx;
using NorteZa.Utills;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Syncfusion.XForms.ComboBox;
using Lottie.Forms;
using NorteZa.Menu.View;
using Newtonsoft.Json;
using NorteZa.Order.Model;
using Syncfusion.XForms.AutoComplete;

namespace NorteZa.HomeModule.HomePage.View
{
    public partial class HomaMaincategoryPage : ContentPage
    {
        /// <summary>
        /// The getter creates a new DataTemplate on each access, and that template calls
        /// CreateCategoryItemView once for every row it builds.
        /// </summary>
        DataTemplate CategoryItemTemplate => new DataTemplate(CreateCategoryItemView);

        object CreateCategoryItemView()
        {
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };
            // The path "name" is resolved against each row's BindingContext, so the label stays
            // blank for items without that property.
            nameLabel.SetBinding(Label.TextProperty, "name");
            // A dynamic resource, unlike a static lookup, re-applies the colour whenever the
            // "DarkGreyBlue" resource is replaced at runtime.
            nameLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyBlue");

            var iconLabel = new Label
            {
                FontFamily = FindStaticResource("MaterialCommunityIcons") as string,
                Text = "\uF142",
                HorizontalOptions = LayoutOptions.End,
                FontSize = 24
            };
            iconLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyBlue");

            return new StackLayout
            {
                Padding = new Thickness(5),
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 0, 10, 0),
                        Children =
                        {
                            nameLabel,
                            iconLabel
                        }
                    },
                    new BoxView
                    {
                        BackgroundColor = Color.LightGray,
                        HeightRequest = 1
                    }
                }
            };
        }

        object FindStaticResource(string key)
        {
            // Page resources are checked first, so a key defined on the page overrides the same
            // key defined at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            // Null tells callers that neither dictionary holds the key.
            return null;
        }
    }
}
