using boost;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace AutoRip
{
    class RipJobManager : IRipJobManager {

        private unsafe CRecordingTimerManager* m_pUnmanagedManager;

        public unsafe RipJobManager(CRecordingTimerManager* pManager) {
            m_pUnmanagedManager = pManager;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool DeleteRecordingTimers(ObservableCollection<IRecordingTimer> delList)
        {
            IEnumerator<IRecordingTimer> enumerator = null;
            IRecordingTimer job = null;
            bool result = true;
            try
            {
                enumerator = delList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    job = enumerator.Current;
                    if (!this.DeleteJob(job))
                    {
                        result = false;
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            return result;
        }

        public virtual unsafe void SaveRecordingList() {
            if (m_pUnmanagedManager != null) {
                Module1.SaveRecordingTimers(m_pUnmanagedManager);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool DeleteJob(IRecordingTimer job)
        {
            bool flag = true;
            RipJobData ripJob = (RipJobData)job;
            if (IRecTimerNotifier.eNotifyCode.NTF_OK != Module1.DeleteRecordingTimer(this.m_pUnmanagedManager, ripJob.m_pUnmanagedOwner))
            {
                flag = false;
            }
            return flag;
        }
    }
}
