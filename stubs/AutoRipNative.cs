// Stand-ins for the native radio-ripper engine that the AutoRip component reaches through
// pointers: the station map (holds stations: id, name, stream type), the recording-timer manager
// (holds timers and saves them to a text file), the ripper thread manager (holds the recording
// limits and the AAC switch), the AutoRip config (kept in the program's settings), the native
// SQLite handle, the OLE date types and the opaque helpers of the rip page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

public struct CSHServerInfo
{
    public enum StreamType
    {
        eTypeMPEG3,
        eTypeEncodedAAC,
        eTypeEncodedOGG,
        eTypeAAC,
        eTypeWMA,
        eTypeMPEG1,
        FMPSFileServer,
        FMPSMMSServer
    }
}

public struct CServerInfo
{
    public int id;
    public CSHServerInfo.StreamType streamType;
    public int bitrate;

    public string GetServerName()
    {
        return CServerMap.names[id];
    }
}

public static class CStringExtractor
{
    public static string extract_bstr(string bstr)
    {
        return bstr;
    }
}

public unsafe struct CServerMap
{
    public int lockCount;

    internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
    static readonly Dictionary<int, IntPtr> servers = new Dictionary<int, IntPtr>();
    static CServerMap* theMap;

    public static CServerMap* GetInstance()
    {
        if (theMap == null)
            theMap = NativeHeap.New(new CServerMap());
        return theMap;
    }

    public void AddServer(int id, string name, CSHServerInfo.StreamType streamType, int bitrate)
    {
        lock (servers)
        {
            names[id] = name;
            servers[id] = (IntPtr)NativeHeap.New(new CServerInfo { id = id, streamType = streamType, bitrate = bitrate });
        }
    }

    public void LockMap(bool exclusive, int timeout)
    {
        lockCount++;
    }

    public void UnlockMap(bool exclusive)
    {
        lockCount--;
    }

    public CServerInfo* GetServerInfoById(int id, bool includeHidden)
    {
        lock (servers)
        {
            IntPtr server;
            return servers.TryGetValue(id, out server) ? (CServerInfo*)server : null;
        }
    }
}

public struct ServerList
{
    public int nCount;
    public unsafe int* data;

    public unsafe int* GetAt(int index)
    {
        return data + index;
    }
}

public enum eServerStopCode
{
    eStopByUser,
    eStopByTimer,
    eStopByLimit
}

public struct IRecTimerNotifier
{
    public enum eNotifyMessage
    {
        ERecordJobManager_PrePingServer,
        ERecordJobManager_StartJob,
        ERecordJobManager_FinishJob,
        ERecordJobManager_Rec_StopJob,
        ERecordJobManager_Rec_PauseJob,
        ERecordJobManager_Rec_UnPauseJob,
        ERecordJobManager_Rec_RestartJob
    }

    public enum eNotifyCode
    {
        KNotifyCodeOK,
        KNotifyCodeNotFound,
        NTF_OK = KNotifyCodeOK
    }
}

// One recording timer, laid out as the native code reads it: start and end dates at +24 and +36,
// state at +52 (0 scheduled, 1 running, 2 stopping, 3 done), stop code at +64 (0 when it ended well).
[StructLayout(LayoutKind.Explicit, Size = 80)]
public struct CRecordingTimer
{
    public enum eRipJobStopCode
    {
        None = 0,
        Finished = 1,
        Stopped = 2,
        Failed = 3,
        ServerError = 4,
        NoSpace = 5,
        Cancelled = 6,
        TimeOut = 7,
        Unknown = 8
    }

    [FieldOffset(0)] public int id;
    [FieldOffset(4)] public int serverId;
    [FieldOffset(8)] public unsafe GcHandleHolder* RecJob;
    [FieldOffset(24)] public double start;
    [FieldOffset(36)] public double end;
    [FieldOffset(52)] public int state;
    [FieldOffset(64)] public int stopCode;
}

public unsafe struct CRecordingTimerManager
{
    public int unused;

    internal static readonly List<IntPtr> timers = new List<IntPtr>();
    static CRecordingTimerManager* theManager;
    public static string TimersFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "RecordingTimers.txt");

    public static CRecordingTimerManager* GetInstance()
    {
        if (theManager == null)
            theManager = NativeHeap.New(new CRecordingTimerManager());
        return theManager;
    }

    public CRecordingTimer* AddTimer(CRecordingTimer timer)
    {
        CRecordingTimer* p = NativeHeap.New(timer);
        timers.Add((IntPtr)p);
        return p;
    }

    public IRecTimerNotifier.eNotifyCode DeleteTimer(CRecordingTimer* timer)
    {
        return timers.Remove((IntPtr)timer) ? IRecTimerNotifier.eNotifyCode.KNotifyCodeOK : IRecTimerNotifier.eNotifyCode.KNotifyCodeNotFound;
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(TimersFilePath));
        File.WriteAllLines(TimersFilePath, timers.Select(t =>
        {
            CRecordingTimer* timer = (CRecordingTimer*)t;
            return string.Join(" ", timer->id, timer->serverId, timer->state, timer->stopCode, timer->start, timer->end);
        }));
    }
}

public unsafe struct CRipperThreadManager
{
    public int aacEnabled;
    public int limitType;
    public int stationsLimit;
    public int bandwidthLimit;

    static CRipperThreadManager* theManager;

    public static CRipperThreadManager* GetInstance()
    {
        if (theManager == null)
            theManager = NativeHeap.New(new CRipperThreadManager { stationsLimit = 134217727, bandwidthLimit = 134217727 });
        return theManager;
    }

    public int playingServerId;
    public int stoppedRips;

    public bool Play(int serverId)
    {
        playingServerId = serverId;
        return true;
    }

    // -1 stops whatever plays
    public void StopPlay(int serverId)
    {
        if (serverId == -1 || serverId == playingServerId)
            playingServerId = 0;
    }

    public void StopRip(int serverId, int stopCode)
    {
        stoppedRips++;
    }

    public void StopAll()
    {
        stoppedRips++;
        playingServerId = 0;
    }

    public bool SetLimits(int type, int stations, int bandwidth)
    {
        limitType = type;
        stationsLimit = stations;
        bandwidthLimit = bandwidth;
        return true;
    }
}

// The AutoRip part of the program's settings.
public unsafe struct CAutoRipConfig
{
    public int unused;

    static CAutoRipConfig* theConfig;

    public static CAutoRipConfig* GetInstance()
    {
        if (theConfig == null)
            theConfig = NativeHeap.New(new CAutoRipConfig());
        return theConfig;
    }

    public int GetInt(string key, int defaultValue)
    {
        return int.Parse(RSConfig.Instance()->GetSection("AutoRip")->GetKey(key, defaultValue.ToString())->GetString());
    }

    public void SetInt(string key, int value)
    {
        RSConfig.Instance()->GetSection("AutoRip")->GetKey(key, "0")->SetInt(value);
    }
}

public struct CSQLiteDB
{
    public int dbHandle;
}

namespace ATL
{
    public struct COleDateTime
    {
        public enum DateTimeStatus
        {
            /// <summary>
            /// ATL's DateTimeStatus also has error = -1, which this enum lacks. valid, invalid and
            /// null keep ATL's values 0, 1 and 2.
            /// </summary>
            valid,
            invalid,
            @null
        }

        public double m_dt;
        public DateTimeStatus m_status;
    }

    public struct COleDateTimeSpan
    {
        public double m_span;
        public COleDateTime.DateTimeStatus m_status;
    }
}

public unsafe struct CRecTimerListener { public void* SharedContext; }
public struct ICOMediator { public int unused; }
public struct CRipModeUIHelper { public int unused; }
public unsafe struct CRipperListHelper { public CSkinPopupMenu m_Menu; public CManualRipMenu* m_pMenuManualRip; public CRipPage* m_pParentWnd; public int m_pRadioBusinessLogic; public int m_pRadioDataModel; public int m_radioItems_; }
public struct FavouriteStationChangedNotifier { public bool m_bNotificationsEnabled; }
public struct CStationLogoHelper { public int unused; }
public struct CRippingListItem { public int serverId; }
