/*
 * Declares a site enum, callback delegate types and an interface that extends ISyvoNix with
 * main-window, tab and view switching, shutdown, license, update, disk-space and power-event
 * members. Many bool parameters, returns and the property accessors carry MarshalAs U1, so each
 * such bool crosses the native boundary as a single byte.
 */
using BelsaTra;
using AudialsGUI;
using ManagedInterfaces;
using System.Runtime.InteropServices;
using BelsaTra.License.BuyNow;
using BuyNowActivationAndFaultTolerance;

/// <summary>
/// Values are fixed explicitly, and NotRecognized is -1, so it can never collide with a valid index
/// counted from 0.
/// </summary>
internal enum Domain
{
    YouTube_com = 0,
    Maxdome_de = 1,
    Netflix_com = 2,
    Lovefilm_de = 3,
    Hulu_com = 4,
    AmazonUnbox_com = 5,
    MoviesMsn_de = 6,
    RtlNow_de = 7,
    Sat1_de = 8,
    ARDMediathek_de = 9,
    ZDFMediathek_de = 10,

    NotRecognized = -1
}

     
internal delegate void InvokeBuyNowOnMainThreadDelegate(BuyNowParams buyNowParams); 
internal delegate void OnLoginStateChangeDelegate([MarshalAs(UnmanagedType.U1)]bool logined); 
internal delegate void OnDiskSpaceNotificationDelegate(string message); 
/// <summary>
/// This attribute belongs to the next delegate's bool return.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal delegate bool InvokeFeatureActivationOnMainThreadDelegate(BuyNowParams buyNowParams, uint serial); 
internal  delegate void OnInitFinishedDelegate();  
internal delegate void OnSwitchTabMOP();

namespace SyvoNix
{
internal interface IManagedSyvoNix: ISyvoNix
{
    /// <summary>
    /// Returns a raw pointer, so callers need an unsafe context.
    /// </summary>
    unsafe TormeraManagerImpl* GetAudialsManager();
    unsafe int ExecuteCommandLine(CAudialsCmdLineParser* cmdLine, [MarshalAs(UnmanagedType.U1)]bool wasInitiatedByOtherInstance);
    [return: MarshalAs(UnmanagedType.U1)] bool CanExitApp();
    MainWnd   	AudialsWnd();
    [return: MarshalAs(UnmanagedType.U1)]  bool switchToTab(ETabButtonsSelection tabSelection);
    void StopAllComponents([MarshalAs(UnmanagedType.U1)]bool isWeakStopAll);
    void ExitAudials([MarshalAs(UnmanagedType.U1)]bool askUserAboutRunningActivities);
    void changeActiveView(eTormeraViews newView, [MarshalAs(UnmanagedType.U1)]bool bAllowRestart);
    /// <summary>
    /// Getter and setter are marked separately because a property-level attribute would not reach
    /// either accessor.
    /// </summary>
    bool IsFullScreenMode { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    void OnLicenseWasChanged(ActionsAfterLicenseChange action);
    void ShowUpdateDialog();
    /// <summary>
    /// The space left is given in megabytes.
    /// </summary>
    unsafe void OnLowHDSpaceDetected(ATL.InvalidFolderInfo* strPath, uint uiSpaceLeftMb);
    void activateMainWnd();
    void InvokeHelp(string  section);
    void OnSystemIsSuspending();
    void OnSystemResumingAfterSuspension();
    ITormeraInterfaces GetAudialsInterfaces();
}
}
