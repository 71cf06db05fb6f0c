// Stand-ins for native globals and helpers of the host program: the auto-select flag, the timing
// sections summary of the native profiler, and the Win32 SetWindowPos wrapper.
using System.Windows;

static class Miscellaneous
{
    public static bool theGlobalDisableAutoSelectTab;

    public static class CSection
    {
        public static void CSectionSummary()
        {
        }
    }
}

static class MultipleThreadHelpers
{
    public static void SetWindowPosWrapper(Window window)
    {
        window.Topmost = true;
        window.Topmost = false;
    }
}
