// Stand-in for Plugin.Multilingual: CrossMultilingual.Current gives the device's language, which on
// this machine is the process's UI culture.
using System;
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo DeviceCultureInfo { get; }
    }

    public static class CrossMultilingual
    {
        private static readonly Lazy<IMultilingual> Implementation = new Lazy<IMultilingual>(() => new MultilingualImplementation());

        public static IMultilingual Current => Implementation.Value;
    }

    public class MultilingualImplementation : IMultilingual
    {
        public CultureInfo DeviceCultureInfo => CultureInfo.CurrentUICulture;
    }
}
