/*
 * Holds the stars' two bindable properties, Max defaulting to 5 and Value to 0; the CLR properties
 * read and write through them.
 */
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>Shows Value out of Max stars (halves count).</summary>
    public class Rating : ContentView
    {
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(nameof(Max), typeof(int), typeof(Rating), 5);

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d);

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        /// <summary>
        /// Nothing here clamps Value, so a negative one or one above Max is stored unchanged.
        /// </summary>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
