/*
 * Values for ITormeraComponent.Notify; NONE_RUNNING_ACTION is the default, 0.
 */
namespace ManagedInterfaces
{
    public enum EAudialsNotifications
    {
        NONE_RUNNING_ACTION,
        ABORT_RUNNING_ACTION
    }
}
