// Stand-in for Xamanimation: a trigger action that starts an animation (typically a StoryBoard
// from resources) when its trigger fires.
using Xamarin.Forms;

namespace Xamanimation
{
    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            Animation?.Begin();
        }
    }
}
