// Stand-in for UXDivers.Grial: OnOrientation* markup extensions, which pick a value by orientation and idiom.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// Holds one value per orientation/idiom. There is no screen here, so the orientation is taken as
    /// portrait; the idiom comes from Device.Idiom (anything but Tablet or Desktop counts as a phone).
    /// Lookup order: PortraitPhone (or PortraitTablet / PortraitDesktop), then Portrait, then Default;
    /// when none is set, the target property's default value is returned.
    /// </summary>
    public abstract class OnOrientationBase<T> : IMarkupExtension<T>
    {
        readonly Dictionary<string, T> values = new Dictionary<string, T>();

        public T Default { get => Get(); set => Set(value); }

        public T Portrait { get => Get(); set => Set(value); }

        public T Landscape { get => Get(); set => Set(value); }

        public T PortraitPhone { get => Get(); set => Set(value); }

        public T LandscapePhone { get => Get(); set => Set(value); }

        public T PortraitTablet { get => Get(); set => Set(value); }

        public T LandscapeTablet { get => Get(); set => Set(value); }

        public T PortraitDesktop { get => Get(); set => Set(value); }

        public T LandscapeDesktop { get => Get(); set => Set(value); }

        public T ProvideValue(IServiceProvider serviceProvider)
        {
            var idiom = Device.Idiom == TargetIdiom.Tablet ? "Tablet" : Device.Idiom == TargetIdiom.Desktop ? "Desktop" : "Phone";
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetProperty;
            T value;
            if (values.TryGetValue("Portrait" + idiom, out value) || values.TryGetValue("Portrait", out value) || values.TryGetValue("Default", out value))
            {
                return Adapt(value, target);
            }
            return target is BindableProperty property && property.DefaultValue is T fallback ? fallback : default(T);
        }

        /// <summary>
        /// Runtime XAML calls this one. A number is converted to the target's numeric type, since the
        /// app puts OnOrientationInt on HeightRequest (double) and OnOrientationDouble on MaxLines (int).
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            object value = ProvideValue(serviceProvider);
            var type = TargetType((serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetProperty);
            if (value is IConvertible && type != null && type.IsPrimitive && !type.IsInstanceOfType(value))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            return value;
        }

        /// <summary>Type of a BindableProperty or CLR property target, or null.</summary>
        protected static Type TargetType(object targetProperty)
        {
            return (targetProperty as BindableProperty)?.ReturnType ?? (targetProperty as PropertyInfo)?.PropertyType;
        }

        /// <summary>Lets a subclass convert the chosen value for the target property.</summary>
        protected virtual T Adapt(T value, object targetProperty) => value;

        T Get([CallerMemberName] string name = null) => values.TryGetValue(name, out var value) ? value : default(T);

        void Set(T value, [CallerMemberName] string name = null) => values[name] = value;
    }

    /// <summary>Untyped variant: string values are converted to the target property's type.</summary>
    public class OnOrientation : OnOrientationBase<object>
    {
        protected override object Adapt(object value, object targetProperty)
        {
            var type = TargetType(targetProperty);
            if (!(value is string text) || type == null || type.IsAssignableFrom(typeof(string)))
            {
                return value;
            }
            var converterName = type.GetCustomAttribute<TypeConverterAttribute>()?.ConverterTypeName;
            var converterType = converterName == null ? null : Type.GetType(converterName);
            if (converterType != null && Activator.CreateInstance(converterType) is TypeConverter converter)
            {
                return converter.ConvertFromInvariantString(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public class OnOrientationDouble : OnOrientationBase<double>
    {
    }

    public class OnOrientationInt : OnOrientationBase<int>
    {
    }

    public class OnOrientationBool : OnOrientationBase<bool>
    {
    }

    public class OnOrientationThickness : OnOrientationBase<Thickness>
    {
    }

    public class OnOrientationLayoutOptions : OnOrientationBase<LayoutOptions>
    {
    }
}
