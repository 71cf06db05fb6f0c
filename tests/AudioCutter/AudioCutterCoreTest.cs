/*
 * Exercises the managed audio cutter wrapper against a stream description it writes itself. Each
 * test instance gets its own temporary folder holding one ".acs" file named after a fresh stream
 * id. The file has one line per track: the track id followed by four integers. The constructor
 * writes the file before any test runs, Dispose deletes the whole folder afterwards, and Init must
 * be pointed at that folder before streams can be opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AudioCutterCoreManaged;
using Xunit;

namespace Tormera.Tests.AudioCutter
{
    public class AudioCutterCoreTest : IDisposable
    {
        private readonly string workingDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Guid streamID = Guid.NewGuid(), firstTrack = Guid.NewGuid(), secondTrack = Guid.NewGuid();
        private readonly string streamFile;

        public AudioCutterCoreTest()
        {
            Directory.CreateDirectory(workingDir);
            streamFile = Path.Combine(workingDir, streamID + ".acs");
            File.WriteAllLines(streamFile, new[] { firstTrack + " 0 1000 0 0", secondTrack + " 1000 2500 100 200" });
        }

        public void Dispose()
        {
            Directory.Delete(workingDir, true);
        }

        [Fact]
        public void OpensStreamAndListsItsTracks()
        {
            var core = new CAudioCutterCoreWrapper();
            Assert.True(core.Init(workingDir, Path.GetTempPath(), "test"));
            var tracks = new List<IACTrackAccessor>();
            core.OpenACStream(streamID).GetTrackList(tracks);
            Assert.Equal(2, tracks.Count);
        }

        [Fact]
        public void ReCutTrackIsKeptByTheEngine()
        {
            var core = new CAudioCutterCoreWrapper();
            core.Init(workingDir, Path.GetTempPath(), "test");
            using (var stream = (IDisposable)core.OpenStreamByTrackID(secondTrack))
                ((IACStreamAccessor)stream).ReCutTrack(secondTrack, 1200, 2400, 50, 60);
            // Calling Init again rereads the folder. The next assertion expects the re-cut values
            // written back as the track id followed by the four ReCutTrack arguments in call
            // order.
            Assert.True(core.Init(workingDir, Path.GetTempPath(), "test"));
            Assert.Contains(secondTrack + " 1200 2400 50 60", File.ReadAllLines(streamFile));
            Assert.NotNull(core.OpenACStream(streamID));
        }

        [Fact]
        public void UnknownIdsAndMissingFolderFail()
        {
            var core = new CAudioCutterCoreWrapper();
            core.Init(workingDir, Path.GetTempPath(), "test");
            Assert.Null(core.OpenACStream(Guid.NewGuid()));
            Assert.Null(core.OpenStreamByTrackID(Guid.NewGuid()));
            // A track id the stream does not contain makes ReCutTrack throw ArgumentException
            // instead of returning quietly.
            Assert.Throws<ArgumentException>(() => core.OpenACStream(streamID).ReCutTrack(Guid.NewGuid(), 0, 1, 0, 0));
            // Init returns false when the folder it is given does not exist.
            Assert.False(core.Init(Path.Combine(workingDir, "missing"), Path.GetTempPath(), "test"));
        }
    }
}
