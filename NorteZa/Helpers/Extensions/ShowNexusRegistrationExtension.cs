/*
 * Yields true for XAML only when none of three stored settings flags is set: Nexus item in cart,
 * Nexus registration, or foreign number.
 */
using NorteZa.Helpers.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Helpers.Extensions
{
    [ContentProperty("Text")]
    public class ShowNexusRegistrationExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return !Settings.Settings.NexusItemAddedToCart && !Settings.Settings.RegisteredWithNexus && !Settings.Settings.IsForeignNumber;
        }
    }
}
