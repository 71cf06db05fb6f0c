using System;
using PostProcessing;

namespace g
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
            IntPtr result;
            IntPtr Native_return = new IntPtr((void*)this.m_pJob);
            result = Native_return;
            return result;
        }

        #endregion
    }
}
