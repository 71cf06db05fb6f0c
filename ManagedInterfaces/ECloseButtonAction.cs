/*
 * Values of IWpfGuiEventsHandler.CloseButtonAction; it has a single member, with value 0.
 */
namespace ManagedInterfaces
{
    public enum ECloseButtonAction
    {
        BCA_EXIT_APLICATION
    }
}
