/*
 * Builds the visual tree for a round check indicator next to content. An outer grid has two
 * auto-sized columns, with the indicator in column 0 and a ContentPresenter in column 1. The
 * indicator stacks two grids, "Unchecked" and "Checked", in one cell, and both are registered in a
 * name scope on the outer grid. Colors and icon size come through TemplateBinding from the
 * templated control's properties.
 */
namespace NorteZa
{
    public partial class App : global::Xamarin.Forms.Application
    {
        internal static object CreateCheckableTemplateContent()
        {
            var layout = new global::Xamarin.Forms.Grid();
            var uncheckedGrid = new global::Xamarin.Forms.Grid();
            var checkedGrid = new global::Xamarin.Forms.Grid();

            // The scope is attached to this tree's root, so each tree returned by a call resolves
            // its own "Unchecked" and "Checked" names.
            global::Xamarin.Forms.Internals.INameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(layout, nameScope);
            nameScope.RegisterName("Unchecked", uncheckedGrid);
            uncheckedGrid.StyleId = "Unchecked";
            nameScope.RegisterName("Checked", checkedGrid);
            checkedGrid.StyleId = "Checked";

            // With both columns set to Auto, column 0 takes the 26-unit frame width and column 1
            // takes the width of the presented content.
            layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });
            layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });

            global::Xamarin.Forms.Grid.SetColumn(uncheckedGrid, 0);
            // A CornerRadius of 13 is half of the 26-unit size, which makes the frame a circle,
            // and zero padding keeps that size exact.
            var uncheckedFrame = new global::Xamarin.Forms.Frame
            {
                Padding = new global::Xamarin.Forms.Thickness(0),
                CornerRadius = 13f,
                HasShadow = false,
                HeightRequest = 26,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                WidthRequest = 26
            };
            uncheckedFrame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.TemplateBinding("UncheckedBackgroundColor"));
            uncheckedFrame.SetBinding(global::Xamarin.Forms.Frame.OutlineColorProperty, new global::Xamarin.Forms.TemplateBinding("UncheckedBorderColor"));
            uncheckedGrid.Children.Add(uncheckedFrame);
            layout.Children.Add(uncheckedGrid);

            // The checked grid shares column 0 with the unchecked grid and is added after it, so
            // it draws on top of it in the same cell.
            global::Xamarin.Forms.Grid.SetColumn(checkedGrid, 0);
            var checkedFrame = new global::Xamarin.Forms.Frame
            {
                Padding = new global::Xamarin.Forms.Thickness(0),
                BackgroundColor = global::Xamarin.Forms.Color.Transparent,
                CornerRadius = 13f,
                HasShadow = false,
                HeightRequest = 26,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                WidthRequest = 26
            };
            // The checked frame's background is transparent, so only its bound outline shows as a
            // ring around the dot.
            checkedFrame.SetBinding(global::Xamarin.Forms.Frame.OutlineColorProperty, new global::Xamarin.Forms.TemplateBinding("CheckedBorderColor"));

            // The dot fills the ring's inside: 3 + 20 + 3 = 26, and a radius of 10 keeps the
            // 20-unit frame circular.
            var checkedDot = new global::Xamarin.Forms.Frame
            {
                Margin = new global::Xamarin.Forms.Thickness(3),
                CornerRadius = 10f,
                HasShadow = false,
                HeightRequest = 20,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                OutlineColor = global::Xamarin.Forms.Color.Transparent,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                WidthRequest = 20
            };
            checkedDot.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.TemplateBinding("CheckedBackgroundColor"));
            checkedFrame.Content = checkedDot;
            checkedGrid.Children.Add(checkedFrame);

            // The label sits in the same cell as the ring, centered over the dot, and its glyph
            // text is fixed.
            var icon = new global::Xamarin.Forms.Label
            {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Text = "\uE93A",
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
            };
            icon.SetBinding(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.TemplateBinding("IconFontSize"));
            // As a dynamic resource, the style is looked up at runtime and is reapplied if the
            // resource changes.
            icon.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "FontIconFill");
            icon.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.TemplateBinding("IconColor"));
            checkedGrid.Children.Add(icon);
            layout.Children.Add(checkedGrid);

            var presenter = new global::Xamarin.Forms.ContentPresenter
            {
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
            };
            // The presenter shows the templated control's Content in column 1, centered vertically
            // against the indicator.
            global::Xamarin.Forms.Grid.SetColumn(presenter, 1);
            layout.Children.Add(presenter);

            return layout;
        }
    }
}
