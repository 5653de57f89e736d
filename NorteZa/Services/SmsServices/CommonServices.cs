/*
 * Starts SMS retriever listening through the platform implementation registered with Xamarin.Forms
 * DependencyService. When no implementation is registered, the null-conditional call does nothing.
 */
using NorteZa.Services.DBServices;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.TimeService;
using Xamarin.Forms;

namespace NorteZa.Services.SmsServices
{
    public static class CommonServices
    {
        public static void ListenToSmsRetriever()
        {
            DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
        }
    }
}
