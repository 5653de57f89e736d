/*
 * Contract for reading GPS state and opening the device location settings.
 */
namespace NorteZa.Services.ApplicationService
{
    public interface ISettingsHelper
    {
        void OpenDeviceLocationSettings();
        bool IsGpsEnable();
    }
}
