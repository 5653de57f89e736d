// Stand-in for Lottie.Forms (Lottie.Forms.AnimationView): plays a Lottie JSON animation. Nothing is
// drawn; the view keeps the animation name and playback settings.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(
            nameof(Animation), typeof(string), typeof(AnimationView), null);

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(
            nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty LoopProperty = BindableProperty.Create(
            nameof(Loop), typeof(bool), typeof(AnimationView), false);

        /// <summary>The animation file name, e.g. "paymentsucces.json".</summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }
    }
}
