/*
 * Declares a single platform hook, Speak, that takes a boolean flag.
 */
namespace NorteZa.Services.NotificationService
{
    public interface IPushNotificationMsg
    {
        void Speak(bool text);
    }
}
