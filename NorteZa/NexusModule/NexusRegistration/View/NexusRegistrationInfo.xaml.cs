/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRegistration.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRegistrationInfo : ContentPage
    {
        public NexusRegistrationInfo()
        {
            // Loads the XAML-declared controls, so use them only after this call.
            InitializeComponent();
        }
    }
}
