/*
 * Builds the row template for a list on this page. Each row is a ViewCell wrapping a card whose
 * two-column grid has a fixed-width icon column and a text column of three stacked labels, with a
 * one-unit separator line below both. Each control binds by property name (IconSource, Title,
 * Description, PhoneNumber, CardOpacity) to the row item that becomes the cell's BindingContext.
 * Fonts are read from the application resources each time a cell is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View
{

    public partial class MyTemplatesEditPage : ContentPage
    {
        /// <summary>
        /// Returns a template rather than a cell, so the factory lambda runs once for each cell the
        /// list creates and no control is shared between rows.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            DataTemplate template = new DataTemplate(() =>
            {
                // Column 0 of the outer grid is fixed at 60 units wide, and AspectFit scales the
                // image to fit while keeping its aspect ratio.
                Image icon = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 70,
                    WidthRequest = 70,
                    Aspect = Aspect.AspectFit
                };
                // These attached Grid properties only take effect once the control is added to a
                // grid's Children below.
                Grid.SetColumn(icon, 0);
                Grid.SetRow(icon, 0);
                icon.SetBinding(Image.SourceProperty, "IconSource");

                // The cast requires the resource under this key to be an OnPlatform<string>; any
                // other type throws InvalidCastException when a cell is built.
                Label titleLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)App.Current.Resources["KhulaSemiBold"],
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    TextColor = new Color(0.20000000298023224, 0.29019609093666077, 0.3686274588108063, 1)
                };
                // No column is set, so the label uses column 0, the only column of textGrid.
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, "Title");

                Label descriptionLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)App.Current.Resources["KhulaRegular"],
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    TextColor = new Color(0.46666666865348816, 0.46666666865348816, 0.46666666865348816, 1)
                };
                Grid.SetRow(descriptionLabel, 1);
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                Label phoneNumberLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)App.Current.Resources["KhulaRegular"],
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    TextColor = new Color(0.46666666865348816, 0.46666666865348816, 0.46666666865348816, 1)
                };
                Grid.SetRow(phoneNumberLabel, 2);
                phoneNumberLabel.SetBinding(Label.TextProperty, "PhoneNumber");

                // Three equal star rows split the text area's height evenly: if it gets 100 units,
                // the 10-unit top and bottom margins leave 80, so each label row gets about 26.7.
                Grid textGrid = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0, 10, 0, 10),
                    RowDefinitions =
                    {
                        new RowDefinition{Height = new GridLength(1,GridUnitType.Star)},
                        new RowDefinition{Height = new GridLength(1,GridUnitType.Star)},
                        new RowDefinition{Height = new GridLength(1,GridUnitType.Star)}
                    },
                    Children =
                    {
                        titleLabel,
                        descriptionLabel,
                        phoneNumberLabel
                    }
                };
                // Column 1 is the star column, so the text grid takes all the width left after the
                // 60-unit icon column.
                Grid.SetColumn(textGrid, 1);
                Grid.SetRow(textGrid, 0);

                BoxView separator = new BoxView
                {
                    BackgroundColor = new Color(0.8117647171020508, 0.8117647171020508, 0.8117647171020508, 1.0)
                };
                // Row 1 of the outer grid is fixed at 1 unit, so this BoxView draws a thin line,
                // and ColumnSpan 2 stretches it under both the icon and the text.
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 2);

                // The star row 0 takes all the height except the separator's single unit.
                Grid grid = new Grid
                {
                    ColumnSpacing = 0,
                    Margin = new Thickness(0),
                    BackgroundColor = Color.White,
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(1,GridUnitType.Star)},
                        new RowDefinition {Height = new GridLength(1)}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(60)},
                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)}
                    },
                    Children =
                    {
                        icon,
                        textGrid,
                        separator
                    }
                };


                // Height 100 is the row height the cell asks the list for.
                ViewCell viewCell = new ViewCell
                {
                    Height = 100,
                    View = new UXDivers.Grial.CardView
                    {
                        //Unique padding
                        Padding = new Thickness(0),
                        // Space between top and bottom child controls.
                        ColumnSpacing = 0,
                        ShadowOpacity = 0.2f,
                        HasShadow = false,
                        ShadowSize = 3,
                        Margin = new Thickness(0, 0, 0, 0),
                        Children =
                    {
                        grid
                    }
                    }
                };
                // Binding Opacity per item lets each row item set how faded its own card appears.
                viewCell.View.SetBinding(UXDivers.Grial.CardView.OpacityProperty, "CardOpacity");


                return viewCell;
            });

            // The caller must assign this template to a list for the factory to run.
            return template;
        }

    }
}
