using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRegistration.View
{
    public partial class NexusRegistration : ContentPage
    {
    }
}
