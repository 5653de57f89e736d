// Stand-in for Xamanimation: the animations the app's XAML names. Each sets its target's final
// values (when there is a target) and completes.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public class FadeToAnimation : AnimationBase
    {
        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(FadeToAnimation), 1d);

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        /// <summary>
        /// Opacity jumps straight to its end value, while Xamanimation's FadeToAnimation fades to
        /// it over Duration.
        /// </summary>
        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.Opacity = Opacity;
            }
            return Task.CompletedTask;
        }
    }

    public class FadeInAnimation : AnimationBase
    {
        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.Opacity = 1;
            }
            return Task.CompletedTask;
        }
    }

    public class RotateToAnimation : AnimationBase
    {
        public static readonly BindableProperty RotationProperty =
            BindableProperty.Create(nameof(Rotation), typeof(double), typeof(RotateToAnimation), 0d);

        public double Rotation
        {
            get => (double)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.Rotation = Rotation;
            }
            return Task.CompletedTask;
        }
    }

    public class ScaleToAnimation : AnimationBase
    {
        public static readonly BindableProperty ScaleProperty =
            BindableProperty.Create(nameof(Scale), typeof(double), typeof(ScaleToAnimation), 1d);

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.Scale = Scale;
            }
            return Task.CompletedTask;
        }
    }

    public class TranslateToAnimation : AnimationBase
    {
        public static readonly BindableProperty TranslateYProperty =
            BindableProperty.Create(nameof(TranslateY), typeof(double), typeof(TranslateToAnimation), 0d);

        public double TranslateY
        {
            get => (double)GetValue(TranslateYProperty);
            set => SetValue(TranslateYProperty, value);
        }

        /// <summary>
        /// Only TranslationY is set here, while Xamanimation's TranslateToAnimation also takes
        /// TranslateX and moves the target along both axes.
        /// </summary>
        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.TranslationY = TranslateY;
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Swings the target in around its vertical axis; it ends facing front and fully shown.
    /// </summary>
    public class TurnstileInAnimation : AnimationBase
    {
        protected override Task BeginAnimation()
        {
            if (Target != null)
            {
                Target.RotationY = 0;
                Target.Opacity = 1;
            }
            return Task.CompletedTask;
        }
    }
}
