using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRegistration.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRegistration : ContentPage
    {
    }
}
