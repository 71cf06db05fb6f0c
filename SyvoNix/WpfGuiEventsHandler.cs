/*
 * Receives the main window's GUI events and passes them to the IManagedSyvoNix kernel. Tab
 * selection goes to switchToTab, help to InvokeHelp, and WM_POWERBROADCAST events from the window
 * hook to the suspend and resume methods. It also keeps the active tab, the mass-ripping flag
 * given at construction, and a close-button action that is always exit.
 */
using System;
using System.Windows;

using ManagedInterfaces;
using AudialsGUI;
using BelsaTra.Utils;
using AudialsComponents;

using BelsaTra.License;

namespace SyvoNix
{
    class WpfGuiEventsHandler : BindableObject, IWpfGuiEventsHandler, IDisposable
    {
        /// <summary>
        /// These are the wParam event codes of WM_POWERBROADCAST as defined by Windows.
        /// PBT_APMSTANDBY is accepted but ignored.
        /// </summary>
        private const int PBT_APMSUSPEND = 0x0004;
        private const int PBT_APMSTANDBY = 0x0005;
        private const int PBT_APMRESUMECRITICAL = 0x0006;
        private const int PBT_APMRESUMESUSPEND = 0x0007;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;

        public bool shutDownInProgress;

        private IManagedSyvoNix syvoNix;

        private string diskSpaceNotificationCaption;

        bool isStopAllEnabled;

        ETabButtonsSelection activeTab;

        bool hideMassRippingFlag;        

        public WpfGuiEventsHandler(IManagedSyvoNix kernel, bool hideMassRipping)
        {
            shutDownInProgress = false;
            syvoNix = kernel;
            isStopAllEnabled = false;
            activeTab = ETabButtonsSelection.TAB_NONE;

            hideMassRippingFlag = hideMassRipping;            
        }

        private void DisposeManagedResources()
        {
        }

        #region IWpfGuiEventsHandler Members

        public virtual bool OnTabSelection(ETabButtonsSelection tabSelection)
        {
            // True only when the tab actually changed. Reselecting the active tab returns false
            // and triggers nothing.
            bool changed = syvoNix.switchToTab(tabSelection);
            return changed;
        }

        public virtual void InvokeHelper(string section)
        {
            syvoNix.InvokeHelp(section);
        }

        #endregion


        #region IAudialsInterface Members

        public virtual ECloseButtonAction CloseButtonAction
        {
            get
            {
                ECloseButtonAction action = ECloseButtonAction.BCA_EXIT_APLICATION;
                return action;
            }
        }

        #endregion

        #region IWpfGuiEventsHandler Members

        public virtual ETabButtonsSelection ActiveTab
        {
            get
            {
                return activeTab;
            }            
            set
            {
            // Only stores the tab and raises no change notification. ManagedKernel.switchToTab
            // sets it before telling the window.
            if (activeTab != value)
                {
                    activeTab = value;
                }
            }
            
        }

        public virtual bool hideMassRipping()
        {
            return hideMassRippingFlag;
        }

        #endregion

        internal void ProcessPowerBroadcast(int wParam)
        {

            int eEvent = (int)wParam;

            #region Process EVENT AND SET A FLAG

            // Suspend records and weakly stops running actions, logs, and stops the window's
            // thread monitor. Critical and user resumes only report the resume. The automatic
            // resume also logs and restarts the monitor, and because the resume-message flag is
            // cleared on first use, a pair of resume events shows one message.
            switch (eEvent)
            {
                case PBT_APMSUSPEND:
                    {
                        // Called first so the running-actions flag is read before the stop and
                        // before the thread monitor halts.
                        syvoNix.OnSystemIsSuspending();
                        Logger.Instance().WriteLog(LogLevels.LEVEL_FATAL, "ENTERING SUSPEND MODE");
                        syvoNix.AudialsWnd().StopThreadMonitor();
                        break;
                    }
                case PBT_APMSTANDBY:
                    {
                        break;
                    }
                case PBT_APMRESUMECRITICAL:
                case PBT_APMRESUMESUSPEND:
                    {
                        syvoNix.OnSystemResumingAfterSuspension();
                        break;
                    }

                case PBT_APMRESUMEAUTOMATIC:
                    {
                        syvoNix.OnSystemResumingAfterSuspension();
                        Logger.Instance().WriteLog(LogLevels.LEVEL_FATAL, "WOKE UP FROM SUSPEND MODE");
                        // The thread monitor is restarted only on the automatic resume, as the
                        // counterpart of the StopThreadMonitor call on suspend.
                        syvoNix.AudialsWnd().StartThreadMonitor();
                        break;
                    }

                default:
                    break;
            }; // switch

            #endregion
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
