using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.CheckOutPage.View
{
    public partial class CardDetailsPage : ContentPage
    {
    }
}
