/*
 * Sets a storyboard target's opacity, scale, rotation and translation in one step, with no
 * tweening, and returns an already completed task. The values live in five bindable properties.
 * BeginAnimation copies over only the ones given a value and leaves the target's other properties
 * as they are.
 */
using System.Threading.Tasks;
using Xamanimation;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// Puts its target back to a starting state at once (the walkthrough steps' AnimReset
    /// storyboards). Only the values the XAML sets are applied.
    /// </summary>
    public class Reset : AnimationBase
    {
        /// <summary>
        /// The defaults here never reach the target: an unset property is skipped, so they only
        /// describe what reading an unset property returns.
        /// </summary>
        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Reset), 1d);

        public static readonly BindableProperty ScaleProperty =
            BindableProperty.Create(nameof(Scale), typeof(double), typeof(Reset), 1d);

        public static readonly BindableProperty RotationProperty =
            BindableProperty.Create(nameof(Rotation), typeof(double), typeof(Reset), 0d);

        public static readonly BindableProperty TranslateXProperty =
            BindableProperty.Create(nameof(TranslateX), typeof(double), typeof(Reset), 0d);

        public static readonly BindableProperty TranslateYProperty =
            BindableProperty.Create(nameof(TranslateY), typeof(double), typeof(Reset), 0d);

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public double Rotation
        {
            get => (double)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        public double TranslateX
        {
            get => (double)GetValue(TranslateXProperty);
            set => SetValue(TranslateXProperty, value);
        }

        public double TranslateY
        {
            get => (double)GetValue(TranslateYProperty);
            set => SetValue(TranslateYProperty, value);
        }

        protected override Task BeginAnimation()
        {
            var target = Target;
            // With no target there is nothing to reset, but the task still completes so the
            // storyboard moves on.
            if (target == null)
            {
                return Task.CompletedTask;
            }
            // IsSet is true for any value given, even one equal to the default, so Opacity="1" in
            // XAML still restores full opacity.
            if (IsSet(OpacityProperty))
            {
                target.Opacity = Opacity;
            }
            if (IsSet(ScaleProperty))
            {
                target.Scale = Scale;
            }
            if (IsSet(RotationProperty))
            {
                target.Rotation = Rotation;
            }
            if (IsSet(TranslateXProperty))
            {
                // TranslateX and TranslateY map onto the target's TranslationX and TranslationY.
                target.TranslationX = TranslateX;
            }
            if (IsSet(TranslateYProperty))
            {
                target.TranslationY = TranslateY;
            }
            return Task.CompletedTask;
        }
    }
}
