// Stand-ins for the native (C++) side of the kernel that the managed kernel reaches through
// pointers: the native host's helpers, managers and engines. They hold no behaviour beyond what
// the managed code calls; the native host itself is not rebuilt.
global using InvalidFolderInfo = ATL.InvalidFolderInfo;
using System.Runtime.InteropServices;

public struct HWND__ { public int unused; }
public struct HICON__ { public int unused; }
public struct TormeraManagerImpl { public int unused; }
public struct IAudialsManager { public int unused; }
public struct IUsageStatistics { public int unused; }
public struct ITormeraInterfacesSetter { public int unused; }
public struct IRadioRipWrapper { public int unused; }
public struct ILanguageSetter { public int unused; }
public struct IIdGenerator { public int unused; }
public struct CTranslatableStrings { public int unused; }
public struct CSystemWideFlag { public int unused; }
public struct CSkinParsersManager { public int unused; }
public struct CRSModule { public int unused; }
public struct CMetaWebWrapper { public int unused; }
public struct CLanguageSupport { public int unused; }
public struct CKernelConfigListener { public int unused; }
public struct CJobSectionManager { public int unused; }
public struct CHookEngine { public int unused; }
public struct CFingerprintManager { public int unused; }
public struct CDriverOnDemandManager { public int unused; }
public struct CCOMediator { public int unused; }
public struct CAutotagger { public int unused; }
public struct CAudialsWpfWrapper { public int unused; }
public struct CAudialsUrlOpener { public int unused; }
public struct CAudialsLicenseManagerListener { public int unused; }
public struct CAudialsHelp { public int unused; }
public struct CAudialsCmdLineParser { public int unused; }
public struct CAudialsActionsWrapper { public int unused; }

public struct CAudialsDiskSpaceChecker
{
    public int checks;

    public void update()
    {
        checks++;
    }
}

public struct IPostProcessingQueue
{
    public struct CItemData { }

    public struct CJob
    {
        public enum eStates
        {
            DOWNLOADING
        }
    }
}

public unsafe struct MetaWebFileInfo
{
    public char* aFileName;
    public char* aTag_Artist;
    public char* aTag_Title;
    public char* aTag_Album;
    public char* aTag_Genre;
    public uint aTag_Track;
    public uint aTag_Year;
    public ulong fileSize;
    public int aIsVideo;
    public int aHasTag;
}

internal static class SharedCountNative
{
    internal static void Release(int sharedCount)
    {
    }
}

namespace ATL
{
    public unsafe struct InvalidFolderInfo
    {
        public sbyte* AsPCSTR;
    }
}

namespace boost.detail
{
    public struct shared_count { public int pi; }
}

public struct IBuyNowCallbacks
{
    public int currentView;

    public bool CheckLicense()
    {
        return false;
    }

    public bool RegisterLicense(string serial)
    {
        return false;
    }

    public void ChangeView(int view)
    {
        currentView = view;
    }
}

// The native licence manager seen through its features interface: nothing is licensed.
public struct IAudialsFeatures
{
    public int unused;

    public bool IsFeatureLicensed(int feature)
    {
        return false;
    }
}

// The native stop watch of the start-up profile.
public struct StopWatch
{
    public long startTicks;
    public long elapsedTicks;

    public static StopWatch StartNew()
    {
        return new StopWatch { startTicks = System.Diagnostics.Stopwatch.GetTimestamp() };
    }

    public void StopWatchTime()
    {
        elapsedTicks = System.Diagnostics.Stopwatch.GetTimestamp() - startTicks;
    }

    public void ResetAll()
    {
        startTicks = elapsedTicks = 0;
    }

    public void Dispose()
    {
    }
}

// The host's power manager: keeps the machine awake while an action runs.
public struct IPowerManager
{
    public bool keepAwake;

    public void SetActionRunning(bool running)
    {
        keepAwake = running;
    }
}

// The native power management: its IPowerManager keeps the computer awake while actions run.
public unsafe struct CPowerManagement
{
    public IPowerManager powerManager;

    public static CPowerManagement* Create()
    {
        return NativeHeap.New(new CPowerManagement());
    }
}

// The native global player, made for the kernel's manager.
public unsafe struct IGlobalPlayer
{
    public TormeraManagerImpl* manager;

    public static IGlobalPlayer* Create(TormeraManagerImpl* manager)
    {
        return NativeHeap.New(new IGlobalPlayer { manager = manager });
    }
}

// The native licence manager. It licenses nothing: every paid feature stays refused.
public unsafe struct IRSLicenseManager
{
    public int unused;

    static IRSLicenseManager* theManager;

    public static IRSLicenseManager* Instance()
    {
        if (theManager == null)
            theManager = NativeHeap.New(new IRSLicenseManager());
        return theManager;
    }
}

// The native updater (not rebuilt): its dialog is a no-op here.
public struct IUpdateDLL
{
    public int shown;

    public void ShowUpdateDialog()
    {
        shown++;
    }
}
