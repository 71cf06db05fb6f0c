/*
 * Tab callbacks: setting a tab, reporting its folded state, and a file double-click identified by
 * GUID string.
 */
namespace ManagedInterfaces
{
    public interface IMusicOrganizerBussinessLogic
    {
        void setTab(ETabButtonsSelection tab);
        void onActiveTabStateChanged(ETabButtonsSelection tab, bool isFolded);
        void onTabFileDblClicked(string fileGuid);
    }
}
