/*
 * Wraps an unmanaged CJob pointer as an IPPQJob and hands the same address back as an IntPtr. The
 * class never frees or changes the pointer after construction.
 */
using System;
using PostProcessing;

namespace SyvoNix
{
    internal class CapturedDownloadJob : IPPQJob
    {
        private unsafe IPostProcessingQueue.CJob* m_pJob;

        public unsafe CapturedDownloadJob(IPostProcessingQueue.CJob* pJob)
        {
            m_pJob = pJob;
        }

        #region IPPQJob Members

        public virtual unsafe IntPtr GetUnmanagedJob()
        {
            return new IntPtr(m_pJob);
        }

        #endregion
    }
}
