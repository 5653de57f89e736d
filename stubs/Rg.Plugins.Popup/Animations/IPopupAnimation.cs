// Stand-in for Rg.Plugins.Popup: what a popup animation does when its page is pushed or popped.
// Nothing is drawn here, so an animation sets the content's end state at once.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
        /// <summary>Puts the content where it starts before it appears.</summary>
        void Preparing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}
