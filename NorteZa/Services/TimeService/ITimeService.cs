/*
 * Declares two boolean checks: current time and creation date.
 */
namespace NorteZa.Services.TimeService
{
    public interface ITimeService
    {
        bool checkCurrentTime();

        bool checkCreateDate();
    }
}
