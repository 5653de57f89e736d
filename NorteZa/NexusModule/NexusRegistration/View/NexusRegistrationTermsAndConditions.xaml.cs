using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRegistration.View
{
    /// <summary>
    /// Static terms and conditions of the loyalty (Nexus) programme.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRegistrationTermsAndConditions : ContentPage
    {
        public NexusRegistrationTermsAndConditions()
        {
            InitializeComponent();
        }
    }
}
