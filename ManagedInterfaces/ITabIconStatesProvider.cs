/*
 * Gives the icon states of one tab, looked up by ETabButtonsSelection.
 */
namespace ManagedInterfaces
{
    public interface ITabIconStatesProvider
    {
        ITabIconStates getTabIconStates(ETabButtonsSelection tabType);
    }
}
