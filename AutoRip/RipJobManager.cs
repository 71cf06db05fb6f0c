/*
 * Deletes and saves recording timers through a native timer manager. The manager's pointer is
 * handed in at construction and kept for the object's lifetime. DeleteRecordingTimers walks the
 * given collection and calls DeleteJob for each entry, while SaveRecordingList persists the whole
 * set in one call; both pass the stored pointer to static Module1 functions.
 */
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

        public virtual bool DeleteRecordingTimers(ObservableCollection<IRecordingTimer> delList)
        {
            bool result = true;
            // A failed deletion does not stop the loop, so the rest are still tried; the result is
            // false if any one failed and true for an empty collection.
            foreach (IRecordingTimer job in delList)
            {
                if (!this.DeleteJob(job))
                {
                    result = false;
                }
            }

            return result;
        }

        public virtual unsafe void SaveRecordingList() {
            // A null manager makes saving a silent no-op.
            if (m_pUnmanagedManager != null) {
                Module1.SaveRecordingTimers(m_pUnmanagedManager);
            }
        }

        private unsafe bool DeleteJob(IRecordingTimer job)
        {
            bool deleted = true;
            // The cast throws InvalidCastException for any IRecordingTimer that is not a
            // RipJobData, because the native owner pointer read below lives on that type.
            RipJobData ripJob = (RipJobData)job;
            // Any return code other than NTF_OK counts as a failed deletion.
            if (IRecTimerNotifier.eNotifyCode.NTF_OK != Module1.DeleteRecordingTimer(this.m_pUnmanagedManager, ripJob.m_pUnmanagedOwner))
            {
                deleted = false;
            }
            return deleted;
        }
    }
}
