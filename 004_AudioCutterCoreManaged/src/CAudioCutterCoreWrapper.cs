using AudioCutterCore;
using AudioCutterCoreManaged;

namespace AudioCutterCoreManaged
{
    partial class CAudioCutterCoreWrapper : IAudioCutterCore
    {
        unsafe AudioCutterCore.IAudioCutterCore *m_pAudioCutterCore;

        public unsafe CAudioCutterCoreWrapper()
        {
            this.m_pAudioCutterCore = Module1.aqc();
        }
    }
}
