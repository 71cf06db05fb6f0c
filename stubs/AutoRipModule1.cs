// Stand-ins for the native functions of the radio-ripper DLL (its global functions, seen from C#
// as members of Module1) that the managed AutoRip classes call: AutoRip config setters, station
// stream type, OLE date parts, the timer manager's save and delete, the favourites settings,
// MFC's AfxMessageBox and the native SQLite wrapper.
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

internal unsafe partial class Module1
{
    // ATL's OLE_DATETIME_HALFSECOND
    internal static double OleDateTimeHalfSecond = 1.0 / 172800.0;

    public static readonly List<uint> ShownMessages = new List<uint>();

    internal static CAutoRipConfig* GetAutoRipConfig()
    {
        return CAutoRipConfig.GetInstance();
    }

    internal static void SetLimitType(CAutoRipConfig* config, int limitType)
    {
        config->SetInt("LimitType", limitType);
    }

    internal static void SetStationsLimit(CAutoRipConfig* config, int stationsLimit)
    {
        config->SetInt("StationsLimit", stationsLimit);
    }

    internal static void SetBandwidthLimit(CAutoRipConfig* config, int bandwidthLimit)
    {
        config->SetInt("BandwidthLimit", bandwidthLimit);
    }

    internal static void SetStationsLimited(CAutoRipConfig* config, bool stationsLimited)
    {
        config->SetInt("StationsLimited", stationsLimited ? 1 : 0);
    }

    internal static void SetBandwidthLimited(CAutoRipConfig* config, int bandwidthLimited)
    {
        config->SetInt("BandwidthLimited", bandwidthLimited);
    }

    // MFC's message box with a string resource; the host's resources are not here, so the id is kept.
    internal static int AfxMessageBox(uint idPrompt, uint type, uint helpId)
    {
        // MFC shows the box and returns the id of the button the user pressed. This stub shows
        // nothing, ignores type and helpId, only records the prompt id and always returns 1, which
        // is IDOK.
        ShownMessages.Add(idPrompt);
        return 1;
    }

    internal static int GetAacEnabled(CRipperThreadManager* manager)
    {
        return manager->aacEnabled;
    }

    internal static CSHServerInfo.StreamType GetStreamType(CSHServerInfo* server)
    {
        return ((CServerInfo*)server)->streamType;
    }

    /// <summary>
    /// ATL's COleDateTime getters return -1 when the status is not valid. These getters ignore
    /// m_status and convert m_dt alone.
    /// </summary>
    internal static int GetOleYear(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Year; }
    internal static int GetOleMonth(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Month; }
    internal static int GetOleDay(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Day; }
    internal static int GetOleHour(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Hour; }
    internal static int GetOleMinute(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Minute; }
    internal static int GetOleSecond(COleDateTime* date) { return DateTime.FromOADate(date->m_dt).Second; }

    internal static void SaveRecordingTimers(CRecordingTimerManager* manager)
    {
        manager->Save();
    }

    internal static IRecTimerNotifier.eNotifyCode DeleteRecordingTimer(CRecordingTimerManager* manager, CRecordingTimer* timer)
    {
        return manager->DeleteTimer(timer);
    }

    internal static bool IsStationLicenseInfoEnabled()
    {
        return RSConfig.Instance()->GetSection("AutoRip")->GetKey("StationLicenseInfo", "0")->GetInt() != 0;
    }

    internal static RSConfigSection* GetFavoritesSettings()
    {
        return RSConfig.Instance()->GetSection("Favorites");
    }

    internal static double GetLastSynchTimeStamp(RSConfigSection* settings)
    {
        return double.Parse(settings->GetKey("LastSynchTimeStamp", "0")->GetString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    internal static void SetLastSynchTimeStamp(RSConfigSection* settings, double timeStamp)
    {
        settings->GetKey("LastSynchTimeStamp", "0")->SetString(timeStamp.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    // the native SQLite wrapper, handed on to Mono.Data.Sqlite
    internal static readonly Dictionary<int, SqliteConnection> sqliteConnections = new Dictionary<int, SqliteConnection>();

    internal static void Open_CSQLiteDB(CSQLiteDB* db)
    {
        if (db->dbHandle != 0)
            return;
        var connection = new SqliteConnection("Data Source=" + BelsaTra.DataBase.FavoriteStationsDb.FilePath);
        connection.Open();
        lock (sqliteConnections)
        {
            db->dbHandle = sqliteConnections.Count + 1;
            while (sqliteConnections.ContainsKey(db->dbHandle))
                db->dbHandle++;
            sqliteConnections[db->dbHandle] = connection;
        }
    }

    internal static void Close_CSQLiteDB(CSQLiteDB* db)
    {
        lock (sqliteConnections)
        {
            SqliteConnection connection;
            if (sqliteConnections.TryGetValue(db->dbHandle, out connection))
            {
                connection.Close();
                sqliteConnections.Remove(db->dbHandle);
            }
        }
        db->dbHandle = 0;
    }
}
