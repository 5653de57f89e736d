/*
 * Contract returning a string identifier for the device.
 */
namespace NorteZa.Services.DeviceService
{
    public interface IDeviceService
    {
        string GetIdentifier();
    }
}
