/*
 * Managed contract for a stream: list its tracks into a caller-supplied list, and re-cut one
 * track.
 */
using System;
using System.Collections.Generic;
using AudioCutterCore;

namespace AudioCutterCoreManaged
{
    public interface IACStreamAccessor
    {
        void GetTrackList(List<IACTrackAccessor> trackList);

        void ReCutTrack(Guid trackID, long begin, long end, long fadeBegin, long fadeEnd);
    }
}
