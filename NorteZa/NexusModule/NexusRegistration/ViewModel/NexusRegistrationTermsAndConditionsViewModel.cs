/*
 * View model for the Nexus terms screen that holds no state or commands of its own.
 */
using Autofac;
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.NexusModule.NexusRegistration.ViewModel
{
    public class NexusRegistrationTermsAndConditionsViewModel : BaseViewModel
    {

        public NexusRegistrationTermsAndConditionsViewModel()
        {

        }
    }
}
