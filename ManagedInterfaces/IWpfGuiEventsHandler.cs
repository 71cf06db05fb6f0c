/*
 * Tab selection, help per section, close-button behaviour, the active tab, and whether mass
 * ripping is hidden.
 */
namespace ManagedInterfaces
{
    public interface IWpfGuiEventsHandler
    {
        bool OnTabSelection(ETabButtonsSelection tabSelection);
        void InvokeHelper(string section);
        ECloseButtonAction CloseButtonAction { get; }
        ETabButtonsSelection ActiveTab { get; set; }
        bool hideMassRipping();
    }
}
