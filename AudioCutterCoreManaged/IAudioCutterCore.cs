/*
 * Managed entry contract: initialize with working, temp and GUI-name strings, then open streams by
 * stream ID or track ID.
 */
using System;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    public interface IAudioCutterCore
    {
        bool Init(string workingDir, string tempDir, string appNameForGui);

        IACStreamAccessor OpenACStream(Guid streamID);

        IACStreamAccessor OpenStreamByTrackID(Guid trackID);
    }
}
