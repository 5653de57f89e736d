// Stand-in for the Android ResourcesProvider (ISystemResourcesProvider): the system text styles
// that Device.Styles (TitleStyle, BodyStyle, ...) refer to, as Label styles.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            // Font sizes and weights are fixed numbers here; the Android provider reads them from
            // the device theme's text appearances.
            resources[Device.Styles.TitleStyleKey] = LabelStyle(22, FontAttributes.Bold);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(18, FontAttributes.None);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(14, FontAttributes.None);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12, FontAttributes.None);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16, FontAttributes.None);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14, FontAttributes.None);
            return resources;
        }

        static Style LabelStyle(double fontSize, FontAttributes attributes)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = attributes });
            return style;
        }
    }
}
