/*
 * Holds the state behind the recording timers: observable lists of timers and servers, the
 * selected server id and job, and a job manager built over the native timer manager. Server
 * lookups and AAC stream checks query the native server map singleton on each call, and the AAC
 * enable state is read from the native ripper manager. Feature and file actions go through
 * services taken from the interfaces provider when the model is built. If one of those services is
 * null, its query returns false or its action does nothing.
 */
using ATL;
using boost;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using ManagedInterfaces;

namespace AutoRip
{
    class RecTimersDataModel : IRecTimersDataModel
    {
        protected ObservableCollection<IRecordingTimer> m_jobList;
        protected ObservableCollection<IServerInfo> m_serverList;
        protected IRipJobManager m_JobsManager;
        protected int m_iCurrentSelectedServerID;
        protected IRecordingTimer m_currentSelectedJob;
        protected unsafe CRipperThreadManager* m_pRipperManager;

        protected IMusicOrganizerBussinessLogic musicOrganizerBussinessLogic;
        protected IFeaturesValidator featuresValidator;

        public unsafe RecTimersDataModel(ITormeraInterfaces audialsInterfaces, CRecordingTimerManager* pManager, CRipperThreadManager* pRipperManagerInstance)
        {
            this.musicOrganizerBussinessLogic = audialsInterfaces.getMusicOrganizerBussinessLogic();
            this.featuresValidator = audialsInterfaces.getFeaturesValidator();
            this.m_currentSelectedJob = null;
            // Starts at -1 before any server has been selected.
            this.m_iCurrentSelectedServerID = -1;
            this.m_jobList = new ObservableCollection<IRecordingTimer>();
            this.m_serverList = new ObservableCollection<IServerInfo>();
            // Wraps the native timer manager; RecTimersManager can later replace this instance.
            this.m_JobsManager = new RipJobManager(pManager);
            this.m_pRipperManager = pRipperManagerInstance;
        }

        public virtual ObservableCollection<IRecordingTimer> RecTimerList
        {
            get
            {
                return this.m_jobList;
            }
        }

        public virtual ObservableCollection<IServerInfo> ServerList
        {
            get
            {
                return this.m_serverList;
            }
        }

        public virtual IRipJobManager RecTimersManager
        {
            get
            {
                return this.m_JobsManager;
            }
            set
            {
                this.m_JobsManager = value;
            }
        }

        public virtual int CurrentSelectedServerID
        {
            get
            {
                return this.m_iCurrentSelectedServerID;
            }
            set
            {
                this.m_iCurrentSelectedServerID = value;
            }
        }

        public virtual IRecordingTimer CurrentSelectedJob
        {
            get
            {
                return this.m_currentSelectedJob;
            }
            set
            {
                this.m_currentSelectedJob = value;
            }
        }

        /// <summary>
        /// True when no job is selected, or when the selected job is scheduled. For example, a
        /// selected job with IsScheduled false gives false.
        /// </summary>
        public virtual bool IsJobNew
        {
            get
            {
                bool isNew = false;
                if (null == this.CurrentSelectedJob)
                {
                    isNew = true;
                }
                else if ((null != this.CurrentSelectedJob) && this.CurrentSelectedJob.IsScheduled)
                {
                    isNew = true;
                }
                return isNew;
            }
        }

        public void AddRipJob(IRecordingTimer ripjob) {
            this.m_jobList.Add(ripjob);
        }

        public void RemoveRipJob(IRecordingTimer ripjob) {
            // If the timer is not in the list, the list is left unchanged.
            this.m_jobList.Remove(ripjob);
        }

        public virtual unsafe IServerInfo GetServer(int iServerID)
        {
            IServerInfo serverInfoData;

                CServerInfo* info;
                CServerMap* smap = CServerMap.GetInstance();
                // A null result gives a null return instead of an exception. A found record is
                // wrapped in a new ServerInfoData on every call, so repeated lookups return
                // distinct objects.
                info = smap->GetServerInfoById(iServerID, true);
                if ((info != null))
                {
                    serverInfoData = new ServerInfoData(info);
                }
                else
                {
                    serverInfoData = null;
                }

            return serverInfoData;
        }

        public virtual void ClearServerList() {
            m_serverList.Clear();
        }

        public virtual void OnDbClickRecTimer(string strGuid) {
            // With no music organizer, the double click is ignored.
            if (null != musicOrganizerBussinessLogic) {
                this.musicOrganizerBussinessLogic.onTabFileDblClicked(strGuid);
            }
        }

        /// <summary>
        /// The flag is marshalled as one byte for native callers and passed through to the
        /// validator. Without a validator, AAC is reported as unavailable.
        /// </summary>
        public virtual bool IsAACAvailable([MarshalAs(UnmanagedType.U1)] bool bShowLicenseDlg)
        {
            bool bAvailable;
            if (null != this.featuresValidator)
            {
                bAvailable = featuresValidator.isFeatureAllowed(EnumAudialsFeatures.ENCODE_AAC_ALLOWED, bShowLicenseDlg);
            }
            else
            {
                bAvailable = false;
            }
            return bAvailable;
        }

        public virtual unsafe bool EnbaleAcc()
        {
            if (m_pRipperManager != null)
            {
                // Only a native result of exactly 1 counts as enabled. Any other value, or a null
                // ripper manager, gives false.
                if (Module1.GetAacEnabled(m_pRipperManager) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public virtual unsafe bool IsAACServer(int iServerID)
        {
            bool isAac = false;
            CServerInfo* pInfo = CServerMap.GetInstance()->GetServerInfoById(iServerID, true);
            // An unknown server id gives a null pointer and so false. Otherwise the record is read
            // as a CSHServerInfo to get its stream type.
            if (((IntPtr)pInfo != IntPtr.Zero) && (CSHServerInfo.StreamType.eTypeAAC == Module1.GetStreamType((CSHServerInfo*)pInfo)))
            {
                isAac = true;
            }
            return isAac;
        }
    }
}
