/*
 * A dialog shown by ShowDialog, which returns its result as a bool.
 */
namespace ManagedInterfaces
{
    public interface IUnmanagedDialogWrapper
    {
        bool ShowDialog();
    }
}
