/*
 * Registers active or passive actions per tab type, each with a name for logging, and returns an
 * ITormeraAction handle.
 */
namespace ManagedInterfaces
{
    public interface ITormeraActionsMaster
    {
        ITormeraAction registerActiveAction(ETabButtonsSelection actionType, string loggableName);
        ITormeraAction registerPassiveAction(ETabButtonsSelection actionType, string loggableName);
    }
}
