/*
 * Contract with one awaitable method for the guest user popup.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorteZa.Services.GuestUserPopupService
{
    public interface IGuestUserPopupService
    {
        Task GuestuserPopup();
    }
}
