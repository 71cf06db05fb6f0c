/*
 * Device state for a tab: a write-only icon, a readable name and a flag.
 */
namespace ManagedInterfaces
{
    public interface IGroupTabMoDataModel
    {
        EGroupTabMoDeviceIcon DeviceIcon { set; }
        string DeviceName { get; set; }
        bool ExistDeviceSelOrCofigured { get; set; }
    }
}
