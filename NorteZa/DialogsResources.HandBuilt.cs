/*
 * Builds in code a resource dictionary for dialogs, action sheets and notifications. It holds
 * plain values and styles whose colors and sizes come from resource keys. Styles read values by
 * key from this dictionary first and then from the application's resources, so each key has to be
 * added before anything reads it.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;


namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogsResources : ResourceDictionary
    {
        public DialogsResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The font-size entries are added first because the title, label and icon styles below
        /// read "CustomActionSheetFontSize" when they are built.
        /// </summary>
        private void InitializeComponent()
        {
            Add("DialogsCloseWhenBackgroundIsClicked", false);
            Add("DialogsIconsSize", 22d);
            Add("CustomActionSheetPositioning", LayoutOptions.End);
            Add("CustomActionSheetFontSize", 16d);
            Add("DialogsVerticalPositioning", LayoutOptions.Center);
            Add("DialogsIsSeparatorVisible", true);
            Add("DialogsTitleFontSize", 16d);
            Add("DialogsBodyFontSize", 16d);
            Add("NotificationsVerticalPositioning", LayoutOptions.Start);
            Add("NotificationsFontSize", 14d);
            Add("NotificationsIconSize", 40d);
            Add("NotificationsPadding", new Thickness(20d));

            var actionSheetStyle = new Style(typeof(VisualElement));
            actionSheetStyle.Setters.Add(DynamicSetter(VisualElement.BackgroundColorProperty, "CustomActionSheetBackgroundColor"));
            actionSheetStyle.Setters.Add(DynamicSetter(UXDivers.Grial.Effects.BackgroundGradientProperty, "CustomActionSheetGradient"));
            Add("CustomActionSheetStyle", actionSheetStyle);

            var actionSheetListViewStyle = new Style(typeof(ListView));
            actionSheetListViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            actionSheetListViewStyle.Setters.Add(new Setter { Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None });
            actionSheetListViewStyle.Setters.Add(new Setter { Property = ListView.RowHeightProperty, Value = 55 });
            Add("CustomActionSheetListViewStyle", actionSheetListViewStyle);

            var actionSheetTitleStyle = new Style(typeof(Label));
            actionSheetTitleStyle.Setters.Add(DynamicSetter(Label.TextColorProperty, "CustomActionSheetTextColor"));
            actionSheetTitleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            actionSheetTitleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            actionSheetTitleStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            actionSheetTitleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("AppBoldFontFamily") });
            actionSheetTitleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            Add("CustomActionSheetTitleStyle", actionSheetTitleStyle);

            var actionSheetLabelStyle = new Style(typeof(Label));
            actionSheetLabelStyle.BasedOn = (Style)GetStaticResource("LabelBoldStyle");
            actionSheetLabelStyle.Setters.Add(DynamicSetter(Label.TextColorProperty, "CustomActionSheetTextColor"));
            actionSheetLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            actionSheetLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            actionSheetLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            actionSheetLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            actionSheetLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            actionSheetLabelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            Add("CustomActionSheetLabelStyle", actionSheetLabelStyle);

            var actionSheetIconStyle = new Style(typeof(Label));
            actionSheetIconStyle.BasedOn = (Style)GetStaticResource("FontIcon");
            actionSheetIconStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            actionSheetIconStyle.Setters.Add(DynamicSetter(Label.TextColorProperty, "CustomActionSheetTextColor"));
            Add("CustomActionSheetIconStyle", actionSheetIconStyle);

            Add("DialogPrimaryActionButtonStyle", CreateDialogButtonStyle("PrimaryActionButtonStyle", true));
            Add("DialogSecondaryActionButtonStyle", CreateDialogButtonStyle("SecondaryActionButtonStyle", false));
            Add("DialogSaveButtonStyle", CreateDialogButtonStyle("SaveButtonStyle", false));
            Add("DialogDeleteButtonStyle", CreateDialogButtonStyle("DeleteButtonStyle", false));
            Add("DialogOutlineInverseButtonStyle", CreateDialogButtonStyle("OutlineInverseButtonStyle", false));
            Add("DialogOutlineButtonStyle", CreateDialogButtonStyle("OutlineButtonStyle", false));
            Add("DialogPrimaryActionOutlineButtonStyle", CreateDialogButtonStyle("PrimaryActionOutlineButtonStyle", false));
            Add("DialogSecondaryActionOutlineButtonStyle", CreateDialogButtonStyle("SecondaryActionOutlineButtonStyle", false));
            Add("DialogSaveOutlineButtonStyle", CreateDialogButtonStyle("SaveOutlineButtonStyle", false));
            Add("DialogDeleteOutlineButtonStyle", CreateDialogButtonStyle("DeleteOutlineButtonStyle", false));
        }

        private Style CreateDialogButtonStyle(string baseStyleKey, bool withMargin)
        {
            var style = new Style(typeof(Button));
            style.BasedOn = (Style)GetStaticResource(baseStyleKey);
            style.Setters.Add(DynamicSetter(VisualElement.HeightRequestProperty, "DialogsButtonHeightRequest"));
            style.Setters.Add(DynamicSetter(Button.CornerRadiusProperty, "DialogsButtonCornerRadius"));
            style.Setters.Add(DynamicSetter(VisualElement.WidthRequestProperty, "DialogsButtonWidthRequest"));
            // In the calls above, only the primary action style passes true and gets the extra
            // margin.
            if (withMargin)
            {
                style.Setters.Add(DynamicSetter(View.MarginProperty, "DialogsButtonMargin"));
            }
            return style;
        }

        /// <summary>
        /// The setter stores the key, not a value, so the resource is looked up when the style is
        /// applied.
        /// </summary>
        private static Setter DynamicSetter(BindableProperty property, string key)
        {
            return new Setter
            {
                Property = property,
                Value = new Xamarin.Forms.Internals.DynamicResource(key)
            };
        }

        private object GetStaticResource(string key)
        {
            object value;
            // A key defined here hides an application resource with the same key. A key found in
            // neither place throws, which makes the constructor fail.
            if (TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
