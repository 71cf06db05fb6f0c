/*
 * Handle returned by ITormeraActionsMaster that can set its status and unregister itself.
 */
namespace ManagedInterfaces
{
    public interface ITormeraAction
    {
        void setActionStatus(bool status);
        void unregisterAction();
    }
}
