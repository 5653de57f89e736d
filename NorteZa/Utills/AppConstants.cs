namespace NorteZa.Utills
{
    /// <summary>
    /// Screen sizes for XAML ({x:Static util:AppConstants.AppWidth}), in device-independent units.
    /// </summary>
    public static class AppConstants
    {
        public static double AppWidth => App.DeviceWidth;

        public static double AppHeight => App.DeviceHeight;
    }
}
