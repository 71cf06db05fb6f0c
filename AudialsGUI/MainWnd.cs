/*
 * Builds its whole UI in the constructor as one StackPanel, and the window sizes itself to that
 * panel. Each button forwards to an interface or delegate passed in, so the window holds no logic
 * of its own. The methods the kernel calls only store the folding and monitor flags or set the
 * title; OnTabSelectionChanged does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ManagedInterfaces;

namespace AudialsGUI
{
    // The main window, in its plainest form: the members that the kernel calls, and what the kernel
    // offers its GUI: a button per tab with the tab's LED, stop-all, the job limit and the account.
    public class MainWnd : Window
    {
        /// <summary>
        /// Public and starting at 1.0; nothing in this class changes it.
        /// </summary>
        public double dpiXRatioMain = 1.0;
        bool bottomFolded;
        /// <summary>
        /// Starts true; StartThreadMonitor and StopThreadMonitor only flip this flag and start or
        /// stop no thread here.
        /// </summary>
        bool threadMonitorRunning = true;

        public MainWnd(IWpfGuiEventsHandler guiEventsHandler, ITabIconStatesProvider tabIconStatesProvider, IAudialsActionsDataModel actionsDataModel,
            Action stopAll, IJobLimitBussinessLogic jobLimit, ITormeraLogin login)
        {
            Title = "Tormera";
            SizeToContent = SizeToContent.WidthAndHeight;
            var panel = new StackPanel();
            // Adds one button for each enum value except TAB_NONE, in declaration order.
            foreach (ETabButtonsSelection tab in Enum.GetValues(typeof(ETabButtonsSelection)))
            {
                if (tab == ETabButtonsSelection.TAB_NONE)
                    continue;
                var led = new TextBlock();
                // The label reads "<tab>: <LedState>" and changes as the provider's state object
                // reports new LedState values.
                led.SetBinding(TextBlock.TextProperty, new Binding("LedState") { Source = tabIconStatesProvider.getTabIconStates(tab), StringFormat = tab + ": {0}" });
                var tabButton = new Button { Content = led };
                // Each foreach iteration has its own tab variable, so each button reports its own
                // tab.
                tabButton.Click += (s, e) => guiEventsHandler.OnTabSelection(tab);
                panel.Children.Add(tabButton);
            }
            var stopAllButton = new Button { Content = "Stop all" };
            // The button is enabled only while the model's IsStopAllEnabled is true.
            stopAllButton.SetBinding(IsEnabledProperty, new Binding("IsStopAllEnabled") { Source = actionsDataModel });
            stopAllButton.Click += (s, e) => stopAll();
            panel.Children.Add(stopAllButton);
            var jobButton = new Button { Content = "Job limit" };
            jobButton.Click += (s, e) => jobLimit.OpenJobDialog();
            panel.Children.Add(jobButton);
            var logInButton = new Button { Content = "Log in" };
            logInButton.Click += (s, e) => login.openLogInDialog();
            panel.Children.Add(logInButton);
            var signUpButton = new Button { Content = "Sign up" };
            signUpButton.Click += (s, e) => login.openSignUpDialog();
            panel.Children.Add(signUpButton);
            Content = panel;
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
            // Only stores the flag, which GetCurrentFoldingState returns; the window height is not
            // changed here.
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
            // With a configured device named D the title becomes "Tormera - D"; otherwise it
            // reverts to "Tormera". The icon argument is not used.
            Title = existDeviceSelOrConfigured ? "Tormera - " + deviceName : "Tormera";
        }
    }
}
