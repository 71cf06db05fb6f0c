using System.Windows;
using ManagedInterfaces;

namespace AudialsGUI
{
    // The main window, in its plainest form: the members that the kernel calls.
    public class MainWnd : Window
    {
        public double dpiXRatioMain = 1.0;
        bool bottomFolded;
        bool threadMonitorRunning = true;

        public MainWnd()
        {
            Title = "Tormera";
        }

        public void OnTabSelectionChanged()
        {
        }

        public bool GetCurrentFoldingState()
        {
            return bottomFolded;
        }

        public void AdjustMainWndHeightBasedOnBottomFolding(bool folded)
        {
            bottomFolded = folded;
        }

        public void StopThreadMonitor()
        {
            threadMonitorRunning = false;
        }

        public void StartThreadMonitor()
        {
            threadMonitorRunning = true;
        }

        public void UpdateMOGroupInfo(EGroupTabMoDeviceIcon icon, string deviceName, bool existDeviceSelOrConfigured)
        {
            Title = existDeviceSelOrConfigured ? "Tormera - " + deviceName : "Tormera";
        }
    }
}
