// Stand-in for Rg.Plugins.Popup: slides the content in from PositionIn and out to PositionOut. With
// no renderer the move is immediate: the translation is set to its end value.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class MoveAnimation : BaseAnimation
    {
        public MoveAnimation()
            : this(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom)
        {
        }

        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public override void Preparing(View content, PopupPage page)
        {
            if (content != null)
            {
                Place(content, page, PositionIn);
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
            {
                content.TranslationX = 0;
                content.TranslationY = 0;
            }
            return Task.CompletedTask;
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
            {
                Place(content, page, PositionOut);
            }
            return Task.CompletedTask;
        }

        /// <summary>Moves the content just off the page edge named by position (Center: no move).</summary>
        private static void Place(View content, PopupPage page, MoveAnimationOptions position)
        {
            double width = page != null && page.Width > 0 ? page.Width : System.Math.Max(content.Width, 0);
            double height = page != null && page.Height > 0 ? page.Height : System.Math.Max(content.Height, 0);
            content.TranslationX = position == MoveAnimationOptions.Left ? -width : 0;
            content.TranslationY = position == MoveAnimationOptions.Top ? -height
                : position == MoveAnimationOptions.Bottom ? height : 0;
        }
    }
}
