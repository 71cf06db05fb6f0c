/*
 * Tab identifiers used across the interfaces; TAB_NONE is 0 and Radio is 4.
 */
namespace ManagedInterfaces
{
    public enum ETabButtonsSelection
    {
        TAB_NONE,
        TAB_MO_ACTIONS,
        TAB_MO_CATALOGUE,
        TAB_MO_SEARCH,
        Radio
    }
}
