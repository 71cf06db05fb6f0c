using System;
using AudioCutterCore;
using System.Runtime.InteropServices;

namespace AudioCutterCoreManaged
{
    partial class CACStreamAccessorWrapper : IACStreamAccessor, IDisposable
    {
        unsafe AudioCutterCore.IACStreamAccessor *m_pStreamAccessor;

        public unsafe CACStreamAccessorWrapper(AudioCutterCore.IACStreamAccessor* pStreamAccessor)
        {
            this.m_pStreamAccessor = pStreamAccessor;
        }

        public virtual void ReCutTrack(Guid trackID, long begin, long end, long fadeBegin, long fadeEnd)
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
