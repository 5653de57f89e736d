// Stand-in for Rg.Plugins.Popup: a move that also scales the content, from ScaleIn to 1 when it
// appears and to ScaleOut when it goes. With no renderer the end values are set at once.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : MoveAnimation
    {
        public ScaleAnimation()
            : base(MoveAnimationOptions.Center, MoveAnimationOptions.Center)
        {
        }

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                content.Scale = ScaleIn;
            }
        }

        public override async Task Appearing(View content, PopupPage page)
        {
            await base.Appearing(content, page);
            if (content != null)
            {
                content.Scale = 1;
            }
        }

        public override async Task Disappearing(View content, PopupPage page)
        {
            await base.Disappearing(content, page);
            if (content != null)
            {
                content.Scale = ScaleOut;
            }
        }
    }
}
