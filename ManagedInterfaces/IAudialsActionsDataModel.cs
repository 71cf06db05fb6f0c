/*
 * Reports whether stop-all is enabled and whether any action is running.
 */
namespace ManagedInterfaces
{
    public interface IAudialsActionsDataModel
    {
        bool IsStopAllEnabled { get; }
        bool IsAnyActionRunning();
    }
}
