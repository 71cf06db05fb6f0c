/*
 * Icons for IGroupTabMoDataModel.DeviceIcon; None, value 0, is its only member.
 */
namespace ManagedInterfaces
{
    public enum EGroupTabMoDeviceIcon
    {
        None
    }
}
