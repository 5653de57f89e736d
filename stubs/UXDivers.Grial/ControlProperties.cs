// Stand-in for UXDivers.Grial: SearchBarProperties and EditorProperties attached properties.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// These four values are only stored on the view and nothing reads them, so the search bar
    /// keeps its platform look; Grial applies them to the native bar.
    /// </summary>
    public static class SearchBarProperties
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(SearchBarProperties), Color.Default);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.CreateAttached("BorderWidth", typeof(float), typeof(SearchBarProperties), 0f);

        public static readonly BindableProperty FieldBackgroundColorProperty =
            BindableProperty.CreateAttached("FieldBackgroundColor", typeof(Color), typeof(SearchBarProperties), Color.Default);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(SearchBarProperties), Color.Default);

        public static Color GetBorderColor(BindableObject view) => (Color)view.GetValue(BorderColorProperty);

        public static void SetBorderColor(BindableObject view, Color value) => view.SetValue(BorderColorProperty, value);

        public static float GetBorderWidth(BindableObject view) => (float)view.GetValue(BorderWidthProperty);

        public static void SetBorderWidth(BindableObject view, float value) => view.SetValue(BorderWidthProperty, value);

        public static Color GetFieldBackgroundColor(BindableObject view) => (Color)view.GetValue(FieldBackgroundColorProperty);

        public static void SetFieldBackgroundColor(BindableObject view, Color value) => view.SetValue(FieldBackgroundColorProperty, value);

        public static Color GetIconColor(BindableObject view) => (Color)view.GetValue(IconColorProperty);

        public static void SetIconColor(BindableObject view, Color value) => view.SetValue(IconColorProperty, value);
    }

    public static class EditorProperties
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.CreateAttached("Placeholder", typeof(string), typeof(EditorProperties), null,
                propertyChanged: OnPlaceholderChanged);

        public static string GetPlaceholder(BindableObject view) => (string)view.GetValue(PlaceholderProperty);

        public static void SetPlaceholder(BindableObject view, string value) => view.SetValue(PlaceholderProperty, value);

        // Forms' own Editor has a Placeholder, so the attached value is passed on to it.
        static void OnPlaceholderChanged(BindableObject view, object oldValue, object newValue)
        {
            if (view is Editor editor)
            {
                editor.Placeholder = (string)newValue;
            }
        }
    }
}
