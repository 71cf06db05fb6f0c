// Stand-in for the native AudioCutterCore engine (IAudioCutterCore, IACStreamAccessor,
// IACTrackAccessor) and its factory Module1.GetAudioCutterCore(). The real engine cuts recorded audio; this one
// only keeps the recorded streams and their tracks. Each stream is a text file "<stream id>.acs"
// in the working folder given to Init, one line a track: "<track id> begin end fadeBegin fadeEnd".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace AudioCutterCore
{
    internal static class CutterStore
    {
        internal static string WorkingDir;
        internal static readonly Dictionary<Guid, List<IACTrackAccessor>> Streams = new Dictionary<Guid, List<IACTrackAccessor>>();

        internal static unsafe void Delete(void* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }

        internal static void Save(Guid streamID)
        {
            File.WriteAllLines(Path.Combine(WorkingDir, streamID + ".acs"),
                Streams[streamID].Select(t => string.Join(" ", t.trackID, t.begin, t.end, t.fadeBegin, t.fadeEnd)));
        }
    }

    public struct IAudioCutterCore
    {
        public bool Init(string workingDir, string tempDir, string appNameForGui)
        {
            if (!Directory.Exists(workingDir))
                return false;
            CutterStore.WorkingDir = workingDir;
            CutterStore.Streams.Clear();
            foreach (string file in Directory.GetFiles(workingDir, "*.acs"))
            {
                CutterStore.Streams[new Guid(Path.GetFileNameWithoutExtension(file))] = File.ReadAllLines(file)
                    .Where(line => line.Trim().Length > 0)
                    .Select(line => line.Split(' '))
                    .Select(f => new IACTrackAccessor { trackID = new Guid(f[0]), begin = long.Parse(f[1]), end = long.Parse(f[2]), fadeBegin = long.Parse(f[3]), fadeEnd = long.Parse(f[4]) })
                    .ToList();
            }
            return true;
        }

        public unsafe IACStreamAccessor* OpenACStream(Guid streamID)
        {
            if (!CutterStore.Streams.ContainsKey(streamID))
                return null;
            return NativeHeap.New(new IACStreamAccessor { streamID = streamID });
        }

        public unsafe IACStreamAccessor* OpenStreamByTrackID(Guid trackID)
        {
            foreach (var stream in CutterStore.Streams)
                if (stream.Value.Any(t => t.trackID == trackID))
                    return OpenACStream(stream.Key);
            return null;
        }
    }

    public struct IACStreamAccessor
    {
        public Guid streamID;

        public unsafe List<IntPtr> GetTrackList()
        {
            return CutterStore.Streams[streamID].Select(t => (IntPtr)NativeHeap.New(t)).ToList();
        }

        public void ReCutTrack(Guid trackID, long begin, long end, long fadeBegin, long fadeEnd)
        {
            List<IACTrackAccessor> tracks = CutterStore.Streams[streamID];
            int index = tracks.FindIndex(t => t.trackID == trackID);
            if (index < 0)
                throw new ArgumentException("The track is not in this stream", "trackID");
            tracks[index] = new IACTrackAccessor { trackID = trackID, begin = begin, end = end, fadeBegin = fadeBegin, fadeEnd = fadeEnd };
            CutterStore.Save(streamID);
        }
    }

    public struct IACTrackAccessor
    {
        public Guid trackID;
        public long begin, end, fadeBegin, fadeEnd;

        public void GetMapings()
        {
            Guid id = trackID;
            this = CutterStore.Streams.Values.SelectMany(t => t).First(t => t.trackID == id);
        }
    }
}

internal partial class Module1
{
    private static unsafe AudioCutterCore.IAudioCutterCore* audioCutterCore;

    internal static unsafe AudioCutterCore.IAudioCutterCore* GetAudioCutterCore()
    {
        if (audioCutterCore == null)
            audioCutterCore = NativeHeap.New(new AudioCutterCore.IAudioCutterCore());
        return audioCutterCore;
    }
}
