// Stand-in for the native MFC ripper dialog that the rip page shows (RipperDlgWrapper); the native
// host and its dialogs are not rebuilt, so it shows nothing.
namespace AutoRip
{
    public class RipperDlgWrapper : ManagedInterfaces.IUnmanagedDialogWrapper
    {
        public bool ShowDialog()
        {
            return false;
        }
    }
}
