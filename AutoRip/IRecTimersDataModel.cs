/*
 * Data behind the recording timer view: timers and servers as observable collections, the manager
 * that deletes and saves them, and the current server and job selection. It also offers lookup of
 * a server by id and AAC availability checks per server or license.
 */
using System.Collections.ObjectModel;

namespace AutoRip
{
    public interface IRecTimersDataModel
    {
        ObservableCollection<IRecordingTimer> RecTimerList { get; }
        ObservableCollection<IServerInfo> ServerList { get; }
        IRipJobManager RecTimersManager { get; set; }
        int CurrentSelectedServerID { get; set; }
        IRecordingTimer CurrentSelectedJob { get; set; }
        bool IsJobNew { get; }
        IServerInfo GetServer(int iServerID);
        void ClearServerList();
        void OnDbClickRecTimer(string strGuid);
        bool IsAACAvailable(bool bShowLicenseDlg);
        bool EnbaleAcc();
        bool IsAACServer(int iServerID);
    }
}
