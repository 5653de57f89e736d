/*
 * Notification kinds; Confirmation is 0 and so is the default value.
 */
namespace NorteZa
{
    public enum NotificationType
    {
        Confirmation,
        Notification,
        Success,
        Error,
        Warning
    }
}
