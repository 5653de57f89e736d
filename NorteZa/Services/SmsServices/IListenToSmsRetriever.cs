/*
 * Declares one void method that starts listening for SMS retrieval.
 */
namespace NorteZa.Services.SmsServices
{
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
