/*
 * Wraps a native stream accessor pointer behind the managed IACStreamAccessor interface and
 * forwards track listing and re-cutting to it. Both Dispose and the finalizer end in
 * FinalizeInstance, which passes the pointer to CutterStore.Delete once and then nulls it, so
 * repeated disposal deletes nothing further. Methods must not be called after disposal, since the
 * pointer is then null.
 */
using System;
using System.Collections.Generic;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    partial class CACStreamAccessorWrapper : IACStreamAccessor, IDisposable
    {
        unsafe AudioCutterCore.IACStreamAccessor *m_pStreamAccessor;

        public unsafe CACStreamAccessorWrapper(AudioCutterCore.IACStreamAccessor* pStreamAccessor)
        {
            this.m_pStreamAccessor = pStreamAccessor;
        }

        ~CACStreamAccessorWrapper()
        {
            Dispose(false);
        }

        public unsafe void GetTrackList(List<IACTrackAccessor> trackList)
        {
            // Appends to the caller's list without clearing it. Each entry gets its own wrapper,
            // which deletes that track pointer when it is disposed or finalized.
            foreach (IntPtr pTrackAccessor in m_pStreamAccessor->GetTrackList())
                trackList.Add(new CACTrackAccessorWrapper((AudioCutterCore.IACTrackAccessor*)pTrackAccessor));
        }

        public virtual unsafe void ReCutTrack(Guid trackID, long begin, long end, long fadeBegin, long fadeEnd)
        {
            m_pStreamAccessor->ReCutTrack(trackID, begin, end, fadeBegin, fadeEnd);
        }

        private void DestroyInstance()
        {
            this.FinalizeInstance();
        }

        private unsafe void FinalizeInstance()
        {
            if (m_pStreamAccessor != null)
            {
                CutterStore.Delete(m_pStreamAccessor);
                m_pStreamAccessor = null;
            }
        }

        protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DestroyInstance();
			}
			else
			{
				this.FinalizeInstance();
			}
		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
