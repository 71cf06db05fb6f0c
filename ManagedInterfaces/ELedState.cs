/*
 * LED states for tab icons; Off is an alias of LEDSTATE_OFF.
 */
namespace ManagedInterfaces
{
    public enum ELedState
    {
        LEDSTATE_OFF,
        LEDSTATE_ON_ACTIVE,
        LEDSTATE_ON_PASSIVE,
        Off = LEDSTATE_OFF
    }
}
