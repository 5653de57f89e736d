/*
 * Declares long and short alert methods, each showing a message string.
 */
namespace NorteZa.Services.TostService
{
    public interface IMessage
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
