/*
 * Obtains the native audio cutter core once, at construction, from Module1.GetAudioCutterCore, and
 * forwards Init and both stream-opening calls to it. Opened streams come back wrapped in
 * CACStreamAccessorWrapper, which the caller must dispose to delete the native accessor.
 */
using System;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    public partial class CAudioCutterCoreWrapper : IAudioCutterCore
    {
        unsafe AudioCutterCore.IAudioCutterCore *m_pAudioCutterCore;

        public unsafe CAudioCutterCoreWrapper()
        {
            this.m_pAudioCutterCore = Module1.GetAudioCutterCore();
        }

        public unsafe bool Init(string workingDir, string tempDir, string appNameForGui)
        {
            return m_pAudioCutterCore->Init(workingDir, tempDir, appNameForGui);
        }

        public unsafe IACStreamAccessor OpenACStream(Guid streamID)
        {
            return Wrap(m_pAudioCutterCore->OpenACStream(streamID));
        }

        public unsafe IACStreamAccessor OpenStreamByTrackID(Guid trackID)
        {
            return Wrap(m_pAudioCutterCore->OpenStreamByTrackID(trackID));
        }

        private static unsafe IACStreamAccessor Wrap(AudioCutterCore.IACStreamAccessor* pStreamAccessor)
        {
            // A null native accessor maps to null rather than to a wrapper, so callers must check
            // the result of both open methods.
            return pStreamAccessor == null ? null : new CACStreamAccessorWrapper(pStreamAccessor);
        }
    }
}
