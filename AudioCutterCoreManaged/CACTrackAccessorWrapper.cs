/*
 * Wraps a native track accessor pointer behind IACTrackAccessor and forwards GetMapings to it.
 * Disposal and finalization both reach FinalizeInstance, which hands the pointer to
 * CutterStore.Delete and nulls it, so only the first call deletes.
 */
using System;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    partial class CACTrackAccessorWrapper : IACTrackAccessor, IDisposable
    {
        unsafe AudioCutterCore.IACTrackAccessor* m_pTrackAccessor;

        public unsafe CACTrackAccessorWrapper(AudioCutterCore.IACTrackAccessor* pTrackAccessor)
        {
            this.m_pTrackAccessor = pTrackAccessor;
        }

        ~CACTrackAccessorWrapper()
        {
            Dispose(false);
        }

        public unsafe void GetMapings()
        {
            m_pTrackAccessor->GetMapings();
        }

        private void DestroyInstance()
        {
            this.FinalizeInstance();
        }

        private unsafe void FinalizeInstance()
        {
            if (m_pTrackAccessor != null)
            {
                CutterStore.Delete(m_pTrackAccessor);
                m_pTrackAccessor = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyInstance();
                // The return skips the later FinalizeInstance call, which the null check would
                // turn into a no-op anyway.
                return;
            }
            this.FinalizeInstance();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
