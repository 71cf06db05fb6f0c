using System;
using System.Runtime.InteropServices;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    public interface IAudioCutterCore
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool Init(string workingDir, string tempDir, string appNameForGui);

        IACStreamAccessor OpenACStream(Guid streamID);

        IACStreamAccessor OpenStreamByTrackID(Guid trackID);
    }
}
