using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// Colour of AvatarWithStatus's dot from its Status text. The text is read as an AvatarStatus
    /// (unknown text reads as Offline); Offline is the theme's DisabledColor.
    /// </summary>
    public class AvatarWithStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = Enum.TryParse(value as string, out AvatarStatus parsed) ? parsed : AvatarStatus.Offline;
            return status == AvatarStatus.Offline ? ResourceColor("DisabledColor", Color.Gray) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        static Color ResourceColor(string key, Color fallback)
        {
            var resources = Application.Current?.Resources;
            return resources != null && resources.TryGetValue(key, out var found) && found is Color color ? color : fallback;
        }
    }
}
