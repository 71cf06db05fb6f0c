/*
 * Builds and runs the managed side of the program. The constructor wires the activity handler, tab
 * icon states, actions master and kernel components into the shared TormeraInterfaces hub and
 * starts the components. Run then creates the WPF main window, hooks its closing, rendering and
 * power messages, and blocks in the message loop until the window closes. Tab switches, view
 * changes, help, suspend, resume, license changes and exit requests are handled here. ExitAudials,
 * the Closing handler and CanExitApp cooperate so components stop once and the user is asked at
 * most once.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

using AudialsGUI;
using System.ComponentModel;
using ManagedInterfaces;
using PluginsManager;
using PostProcessing;
using BelsaTra.Options;
using EncodingProfiles;

using OptionsDlg;
using OptionsPageNotifications;
using AudialsComponents;

using fastJSON;

namespace SyvoNix
{
    public partial class ManagedKernel :  AutoTag.IAutoTagger, IManagedSyvoNix
    {

        private unsafe HICON__* hAppIconSmall;

        #region Managed components

        private KernelComponents kernel;

        /// Managed Part
        private TormeraInterfaces audialsInterfacesImpl;
        /// <summary>
        /// Shared by the tab icon states, which report LED changes to it, and by the main window.
        /// Its running flag decides whether exit asks the user and whether a resume message is
        /// shown.
        /// </summary>
        private AllActionsActivityStatesHandler allActionsActivityStatesHandler;
        private ITabIconStatesProvider tabIconStatesProvider;

        private TormeraActionsMaster audialsActionsMaster;
        private JobLimitBussinessLogic jobLimitBussinessLogic;

        // Unmanaged Part Objects
        private unsafe CAudialsActionsWrapper* m_pAudialsActionsWrapper;
        private unsafe CAudialsHelp* m_pAudialsHelp;
        private unsafe CCOMediator* m_pCOMediator;
        private unsafe CAudialsDiskSpaceChecker* m_pAudialsDiskSpaceChecker;
        private unsafe CKernelConfigListener* m_pKernelConfigListener;
        private unsafe CAudialsUrlOpener* m_pAudialsUrlOpener;
        private unsafe CAudialsLicenseManagerListener* m_pAudialsLicenseManagerListener;

        private TormeraView currentAudialsView;


        private unsafe IUpdateDLL* m_pUpdateDLL; // this will point to unmanaged code
        #endregion

        private unsafe CAudialsWpfWrapper* m_pWpfWrapper;

        private unsafe RSConfig* m_pRSConfig;

        private TormeraComponentsList audialsComponentsList;
        private TabButtonSelectionModel tabSelectionModel;
        private ETabButtonsSelection startingTab;

        private MainWnd audialsWpfWindow;
        private unsafe HWND__* audialsWpfWindowHwnd;
        bool showUpdateButton;
        bool isStartedHiddenByICE;
        bool exitAfterCommandLineProcessing;
        bool isWindowsStartup;
        bool askUserBeforeExitApp;
        bool compatibilityModeDialogDisplayed;
        private unsafe CSystemWideFlag* m_pAppRunning;
        private unsafe CRSModule* m_pModuleInfo;
        private int cmdLineRet;
        private unsafe InvalidFolderInfo* invalidTempFolder;
        bool invalidExportFolders;
        bool bShowUSBDialogs;
        bool checkForUpdates;
        bool showSplashScreen;
        bool audialsIsOperational;
        bool showResumeSuspendMsg;
        bool isFullScreenModeOn;
        bool checkForCompatibilityMode;

        ProfilingHelper m_profilingHelper;
        uint m_ticksAtStartup;


        WpfGuiEventsHandler guiEventsHandler;

        private unsafe CLanguageSupport* m_pLanguageSupport;

        private unsafe CAudialsCmdLineParser* m_pCommandLine;
        private unsafe CPowerManagement* m_pPowerManager; 

        /// <summary>
        /// Signalled as the last constructor step, after the components have started.
        /// </summary>
        ManualResetEvent allStartUpTasksCompleted;
        uint m_ticksAtAfterGuiIsDisplayed;

        // Does not call m_pWpfWrapper
        private Delegate delegSwitchTabMOP;

        /// <summary>
        /// Set by ExitAudials just before it closes the window, so the Closing handler does not
        /// stop the components a second time.
        /// </summary>
        bool bInsideOnMainWnd_Closing;

        public unsafe ManagedKernel()
        {
            // Environment.TickCount wraps and turns negative after about 24.9 days of uptime. The
            // unchecked cast keeps its bit pattern as an unsigned value.
            m_ticksAtStartup = (uint)Environment.TickCount;
            allStartUpTasksCompleted = new ManualResetEvent(false);
            m_pRSConfig = RSConfig.Instance();
            // From here on, every WebRequest that uses the default proxy goes through
            // TormeraHttpProxy, including WebClient cover downloads.
            System.Net.WebRequest.DefaultWebProxy = new TormeraHttpProxy();

            audialsInterfacesImpl = new TormeraInterfaces();
            audialsInterfacesImpl.setSyvoNix(this);
            audialsInterfacesImpl.setAutoTagger(this);
            audialsInterfacesImpl.m_pZenraZo = new ZenraZo.ZenraZo(new IntPtr(m_pRSConfig));

            // Order matters here. The power manager is attached first so the very first LED change
            // already reaches it, the icon states are built over the handler, and the actions
            // master over the icon states.
            allActionsActivityStatesHandler = new AllActionsActivityStatesHandler();
            m_pPowerManager = CPowerManagement.Create();
            allActionsActivityStatesHandler.setPowerManager((IPowerManager*)m_pPowerManager);
            tabIconStatesProvider = new TabIconStatesProvider(allActionsActivityStatesHandler);
            audialsActionsMaster = new TormeraActionsMaster(tabIconStatesProvider);
            audialsInterfacesImpl.setTormeraActionsMaster(audialsActionsMaster);

            currentAudialsView = new TormeraView();
            tabSelectionModel = new TabButtonSelectionModel();
            startingTab = ETabButtonsSelection.TAB_NONE;
            guiEventsHandler = new WpfGuiEventsHandler(this, false);
            delegSwitchTabMOP = new OnSwitchTabMOP(SwitchTabMOP);
            askUserBeforeExitApp = true;

            audialsComponentsList = new TormeraComponentsList();
            kernel = new KernelComponents();
            // Set before StartComponents, so it is in place whenever
            // KernelComponents.getInterfaces builds the FeaturesValidator from it.
            kernel.m_pLicenseManager = IRSLicenseManager.Instance();
            audialsInterfacesImpl.setAmazonPurchase(new AmazonPurchase.AmazonPlugin());
            // AutoRip joins the list before StartComponents so it takes part in interface
            // collection and the init pass. Its own InitComponent runs right after, once the hub
            // is filled.
            audialsComponentsList.AddComponent(AutoRip.AutoRipAudialsComponent.Instance());
            kernel.StartComponents(audialsComponentsList, audialsInterfacesImpl);
            AutoRip.AutoRipAudialsComponent.Instance().InitComponent(audialsInterfacesImpl);
            jobLimitBussinessLogic = new JobLimitBussinessLogic(kernel.m_pJobSectionManager, audialsInterfacesImpl);
            audialsIsOperational = true;
            allStartUpTasksCompleted.Set();
        }

        // shows the main window and runs the program until it is closed
        public int Run()
        {
            // ReportMainEnteredTimeStamp must have been called before Run, because
            // StartShowDialogInitProfiling and the ContentRendered handler both use
            // m_profilingHelper.
            audialsWpfWindow = new MainWnd(GetGuiEventsHandler(), GetTabIconStatesProvider(), allActionsActivityStatesHandler,
                () => StopAllComponents(false), jobLimitBussinessLogic, audialsInterfacesImpl.getTormeraLogin());
            // closing the window ends the program as ExitAudials does (which has stopped the components already)
            audialsWpfWindow.Closing += (sender, e) =>
            {
                // A user close while actions run asks Yes/No and cancels on No; otherwise it stops
                // the components. A close from ExitAudials has already cleared
                // askUserBeforeExitApp and set bInsideOnMainWnd_Closing, so it neither asks nor
                // stops again.
                e.Cancel = !CanExitApp();
                if (!e.Cancel && !bInsideOnMainWnd_Closing)
                    StopAllComponents(false);
            };
            audialsWpfWindow.ContentRendered += (sender, e) => m_profilingHelper.FinishProfiling();
            // The window handle exists only once SourceInitialized fires, so the message hook is
            // added here.
            audialsWpfWindow.SourceInitialized += (sender, e) =>
                System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(audialsWpfWindow).Handle).AddHook(OnMainWndMessage);
            StartShowDialogInitProfiling();
            CopyHelpFiles(currentAudialsView.getViewType());
            // Blocks until the main window has closed, then returns the application's exit code.
            int exitCode = new Application().Run(audialsWpfWindow);
            // at exit: the job-limit choice is kept for the next start, the store plug-in's browser thread ends
            ((IDisposable)jobLimitBussinessLogic.getJobLimitDataModel()).Dispose();
            audialsInterfacesImpl.getAmazonPurchase().ShutDown();
            return exitCode;
        }

        private const int WM_POWERBROADCAST = 0x0218;

        // the main window's power events go to the GUI events handler
        private IntPtr OnMainWndMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_POWERBROADCAST)
            {
                guiEventsHandler.ProcessPowerBroadcast(wParam.ToInt32());
            }
            // handled is left false and zero is returned, so the power message still reaches
            // default processing.
            return IntPtr.Zero;
        }

        public void ReportMainEnteredTimeStamp(DateTime mainEnteredTimeStamp)
        {
            m_profilingHelper = new ProfilingHelper(mainEnteredTimeStamp);
        }           

        public TabButtonSelectionModel GetTabSelectionModel()
        {
            return tabSelectionModel;
        }

        public ITabIconStatesProvider GetTabIconStatesProvider()
        {
            return tabIconStatesProvider;
        }

        #region IManagedSyvoNix Members

        public unsafe void onFoldersListChange()
        {
            m_pAudialsDiskSpaceChecker->update();
        }

        #endregion

        public virtual void GetCoverAsynchronously(string amazonID, AutoTag.CoverResultDelegate deleg)
        {
            BackgroundWorker coverDownloader = null;
                
            GetCoverHelper backgroundHelper = new GetCoverHelper(amazonID, deleg);

            // The BackgroundWorker runs the helper's DoWorkOnThread on a pool thread, so the cover
            // callback is invoked off the UI thread. No completion handler is attached.
            coverDownloader = new BackgroundWorker();
            coverDownloader.DoWork += new DoWorkEventHandler(backgroundHelper.DoWorkOnThread);
            coverDownloader.WorkerSupportsCancellation = true;
            coverDownloader.WorkerReportsProgress = true;
            coverDownloader.RunWorkerAsync();

        }


        public void StartShowDialogInitProfiling()
        {
            m_profilingHelper.StartShowDialogProfiling();
        }


        public IPPQCountersStatus GetPPQCountersDataModel()
        {
            return kernel.ppqComponent.getCountersDataModel();
        }


        public IWpfGuiEventsHandler GetGuiEventsHandler()
        {
            return guiEventsHandler;
        }

        private void OnActiveTabSelectionChanged()
        {
            AudialsWnd().OnTabSelectionChanged();

            // Queued at Background priority, so the music organizer update runs after the
            // dispatcher's pending higher-priority work, such as layout and rendering, instead of
            // inside this call.
            audialsWpfWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, delegSwitchTabMOP);
        }


        private unsafe CSkinParsersManager* GetSPManager()
        {
            // Reads the skin parsers manager at a 12-byte offset inside the native manager object,
            // so the native layout has to keep it there.
            return (CSkinParsersManager*)((byte*)GetAudialsManager() + 12);
        }

        // Computing DPI for the case when window is maximized to determine if we go full screen
        private unsafe void VerifyScreenSizeAndDPIForFullScreen(bool* bFullScreen)
        {
            double dDPIRatio;
            double dDPIConsidered = 1280;

            *bFullScreen = false;

            // Example: a 1920-pixel primary width with dpiXRatioMain 1.5 gives 1280, which is not
            // above dDPIConsidered, so full screen is chosen. At ratio 1.0 it is not.
            dDPIRatio = System.Windows.SystemParameters.PrimaryScreenWidth / audialsWpfWindow.dpiXRatioMain;
            if (dDPIRatio <= dDPIConsidered)
               *bFullScreen = true;
        }

        private void SwitchTabMOP()
        {
            ETabButtonsSelection tabButtonSelection = guiEventsHandler.ActiveTab;            

            IMusicOrganizerBussinessLogic mo = audialsInterfacesImpl.getMusicOrganizerBussinessLogic();
            if (null != mo)
            {
                // Only the three music organizer tabs are passed to setTab. Every tab change,
                // including leaving them, still reaches onActiveTabStateChanged along with the
                // window's folding state.
                if ((tabButtonSelection == ETabButtonsSelection.TAB_MO_ACTIONS) ||
                     (tabButtonSelection == ETabButtonsSelection.TAB_MO_CATALOGUE) ||
                     (tabButtonSelection == ETabButtonsSelection.TAB_MO_SEARCH)
                   )
                {
                    mo.setTab(tabButtonSelection);
                }
                mo.onActiveTabStateChanged(tabButtonSelection, AudialsWnd().GetCurrentFoldingState());
            }
        }

        public virtual unsafe void restartAudials()
        {
            // The flag is written before the exit question, so it stays set even if the user
            // declines and the program keeps running.
            Utils.ConfigWriteInt(Utils.cszAudialsDontBringUpExistingWindow, true);
            ExitAudials(true);
        }

        public virtual void applyNewLanguage()
        {
            CopyHelpFiles(currentAudialsView.getViewType());
        }

        public virtual unsafe TormeraManagerImpl* GetAudialsManager()
        {
            return audialsInterfacesImpl.m_pTormeraManagerImpl;
        }

        public virtual MainWnd AudialsWnd()
        {
            return audialsWpfWindow;
        }

        public virtual void StopAllComponents([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isWeakStopAll)
        {
            EAudialsNotifications whatNotification;

            // A weak stop, used on suspend, sends NONE_RUNNING_ACTION. Every other stop sends
            // ABORT_RUNNING_ACTION to all registered components.
            if (isWeakStopAll)
                whatNotification = EAudialsNotifications.NONE_RUNNING_ACTION;
            else
                whatNotification = EAudialsNotifications.ABORT_RUNNING_ACTION;

            audialsComponentsList.NotifyComponents(whatNotification);
        }

        public virtual void activateMainWnd()
        {
            // theGlobalDisableAutoSelectTab acts once. The first activation repositions and
            // resizes the window when the program started with Windows, then clears the flag.
            if (Miscellaneous.theGlobalDisableAutoSelectTab)
            {
                if (isWindowsStartup)
                {
                    MultipleThreadHelpers.SetWindowPosWrapper(audialsWpfWindow);
                    audialsWpfWindow.AdjustMainWndHeightBasedOnBottomFolding(true);
                }
                Miscellaneous.theGlobalDisableAutoSelectTab = false;
            }

            audialsWpfWindow.ShowInTaskbar = true;
            audialsWpfWindow.WindowState = WindowState.Normal;
        }

        public virtual bool IsFullScreenMode
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return isFullScreenModeOn;
            }

            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                isFullScreenModeOn = value;
            }
        }

        public virtual void OnSystemIsSuspending()
        {
            // Remembered so OnSystemResumingAfterSuspension can tell the user the actions were
            // stopped. It is read before StopAllComponents ends them.
            showResumeSuspendMsg = allActionsActivityStatesHandler.IsAnyActionRunning();

            StopAllComponents(true);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool CanExitApp()
        {
            // Asks only while askUserBeforeExitApp is set and an action is running. Any other case
            // allows exit without a dialog.
            if (askUserBeforeExitApp && allActionsActivityStatesHandler.IsAnyActionRunning())
            {
                return MessageBox.Show("Actions are still running. Stop them and exit?", "Tormera", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            }
            return true;
        }

        public virtual unsafe int ExecuteCommandLine(CAudialsCmdLineParser* cmdLine, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool wasInitiatedByOtherInstance)
        {
            // The parser pointer is stored for later use, and cmdLineRet starts at 0 for this
            // call.
            m_pCommandLine = cmdLine;
            cmdLineRet = 0;
            // A second instance forwarding its command line brings the existing window to the
            // front, provided Run has already created it.
            if (wasInitiatedByOtherInstance && audialsWpfWindow != null)
            {
                activateMainWnd();
            }
            if (exitAfterCommandLineProcessing)
            {
                ExitAudials(false);
            }
            return cmdLineRet;
        }

        public virtual void ExitAudials([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool askUserAboutRunningActivities)
        {
            // The argument decides whether CanExitApp asks; after a No the field keeps that value
            // and nothing stops. Once exit is confirmed the field is cleared, so the window's
            // Closing handler does not ask again.
            askUserBeforeExitApp = askUserAboutRunningActivities;
            if (askUserAboutRunningActivities && !CanExitApp())
            {
                return;
            }
            askUserBeforeExitApp = false;
            StopAllComponents(false);
            if (audialsWpfWindow != null)
            {
                bInsideOnMainWnd_Closing = true;
                audialsWpfWindow.Close();
            }
        }

        public virtual void InvokeHelp(string section)
        {
            string helpFile = System.IO.Path.Combine(HelpFolder(), "help.html");
            // Example: section "tabs" opens <base>\Help\help.html#tabs. A null or empty section
            // opens the file without an anchor.
            System.Diagnostics.Process.Start(string.IsNullOrEmpty(section) ? helpFile : helpFile + "#" + section);
        }

        public virtual void OnLicenseWasChanged(ActionsAfterLicenseChange action)
        {
            // Only the Restart action is handled. It goes through restartAudials, so it can still
            // be cancelled at the running-actions question.
            if (action == ActionsAfterLicenseChange.Restart)
            {
                restartAudials();
            }
        }

        public virtual unsafe void OnLowHDSpaceDetected(ATL.InvalidFolderInfo* strPath, uint uiSpaceLeftMb)
        {
            // Example: 512 and the path D:\ give "Only 512 MB are left on D:\". The message is
            // logged as a warning, then shown modally.
            string message = string.Format("Only {0} MB are left on {1}", uiSpaceLeftMb, new string(strPath->AsPCSTR));
            BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, message);
            MessageBox.Show(message, "Tormera");
        }

        public virtual void OnSystemResumingAfterSuspension()
        {
            // The flag is cleared before the dialog, so a second resume event, such as
            // APMRESUMEAUTOMATIC after APMRESUMESUSPEND, shows no second message.
            if (showResumeSuspendMsg)
            {
                showResumeSuspendMsg = false;
                MessageBox.Show("The running actions were stopped when the computer went to sleep.", "Tormera");
            }
        }

        public virtual unsafe void ShowUpdateDialog()
        {
            // Does nothing while no update DLL interface is attached.
            if (m_pUpdateDLL != null)
            {
                m_pUpdateDLL->ShowUpdateDialog();
            }
        }

        public virtual void changeActiveView(eTormeraViews newView, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bAllowRestart)
        {
            // Choosing the current view does nothing. Otherwise the choice is saved for the native
            // and script sides, the new view's help files are copied, and a restart follows only
            // if allowed.
            if (newView == currentAudialsView.getViewType())
            {
                return;
            }
            TormeraView_Registry.SaveRegistryViewByUnmanaged((int)newView);
            TormeraView_Registry.SaveRegistryViewByUnmanagedToJavascript();
            CopyHelpFiles(newView);
            if (bAllowRestart)
            {
                restartAudials();
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool switchToTab(ETabButtonsSelection tabSelection)
        {
            // Returns false without notifying the window when the tab is already active.
            // OnTabSelection passes this result back to the GUI.
            if (guiEventsHandler.ActiveTab == tabSelection)
            {
                return false;
            }
            guiEventsHandler.ActiveTab = tabSelection;
            OnActiveTabSelectionChanged();
            return true;
        }

        private static string HelpFolder()
        {
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
        }

        // the help of the edition: Help\<edition> is copied over Help
        private void CopyHelpFiles(eTormeraViews view)
        {
            // Example: a view named Foo copies each file directly inside Help\Foo into Help,
            // overwriting same-named files. Subfolders are not copied, and a missing folder means
            // nothing is copied.
            string source = System.IO.Path.Combine(HelpFolder(), view.ToString());
            if (!System.IO.Directory.Exists(source))
            {
                return;
            }
            foreach (string file in System.IO.Directory.GetFiles(source))
            {
                System.IO.File.Copy(file, System.IO.Path.Combine(HelpFolder(), System.IO.Path.GetFileName(file)), true);
            }
        }

        public virtual ITormeraInterfaces GetAudialsInterfaces()
        {
            return audialsInterfacesImpl;
        }
    }

}
