/*
 * Tests MetaWebMapper. It pairs a recordable item and a downloadable item from the same process
 * within a time window, and then forwards or drops each item according to its domain. Items left
 * unpaired are settled alone once the window has passed. An unmanaged listener logs each decision
 * as "forward:id" or "drop:id".
 */
using System.Collections.Generic;
using MetaWeb;
using Xunit;

namespace Tormera.Tests.MetaWeb
{
    public unsafe class MetaWebMapperTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own listener and starts
        /// with an empty log.
        /// </summary>
        readonly IMetaWebMapperListener* listener = IMetaWebMapperListener.Create();
        readonly MetaWebMapper mapper;
        /// <summary>
        /// The time base of the test. Every mapping time passed to DoMapping is an offset from it.
        /// </summary>
        readonly double created = MappingWindow.Now();

        public MetaWebMapperTest()
        {
            mapper = new MetaWebMapper(listener);
        }

        /// <summary>
        /// Items share process 42 unless a test passes another id, which is what pairing depends
        /// on.
        /// </summary>
        static MetaWebTormeraItem Item(int id, MetaWebCategory category, string url, uint processId = 42)
        {
            var item = new MetaWebTormeraItem(id) { Category = category, ProcessId = processId, ProcessName = "browser.exe" };
            item.info.Url = url;
            item.info.AppTitle = "Browser";
            return item;
        }

        [Theory]
        [InlineData("http://www.netflix.com/watch", "forward:1", "drop:2")]
        [InlineData("http://www.youtube.com/watch", "drop:1", "forward:2")]
        [InlineData("http://www.example.org/video", "forward:1", "forward:2")]
        public void RecordingAndDownloadOfOneProcessArePaired(string downloadUrl, string recordingFate, string downloadFate)
        {
            mapper.AddRecordableItem(Item(1, MetaWebCategory.RECORDABLE_AUDIO, "http://www.example.org/"), false);
            mapper.AddDownloadableItem(Item(2, MetaWebCategory.UNDEFINED, downloadUrl));

            // At 500 after the items were added nothing has been decided yet. At 1500 both items
            // are decided, and the log shows exactly two entries.
            mapper.DoMapping(created + 500);
            Assert.Empty(listener->Log);
            mapper.DoMapping(created + 1500);

            Assert.Contains(recordingFate, listener->Log);
            Assert.Contains(downloadFate, listener->Log);
            Assert.Equal(2, listener->Log.Count);
        }

        [Fact]
        public void ItemsOfAnotherProcessAreNotPaired()
        {
            mapper.AddRecordableItem(Item(1, MetaWebCategory.RECORDABLE_AUDIO, "http://www.example.org/"), false);
            // The download belongs to process 7 and the recording to process 42, so no pair forms
            // and nothing is settled at 1500.
            mapper.AddDownloadableItem(Item(2, MetaWebCategory.UNDEFINED, "http://www.example.org/", 7));
            mapper.DoMapping(created + 1500);
            Assert.Empty(listener->Log);
        }

        [Fact]
        public void ItemsPastTheWindowAreForwardedOrDroppedByDomain()
        {
            mapper.AddRecordableItem(Item(1, MetaWebCategory.RECORDABLE_AUDIO, "http://www.youtube.com/watch"), false);
            mapper.AddRecordableItem(Item(2, MetaWebCategory.RECORDABLE_AUDIO, "http://www.example.org/"), false);
            mapper.AddDownloadableItem(Item(3, MetaWebCategory.UNDEFINED, "http://www.netflix.com/", 9));
            // At 25000 every item is settled without a partner: the example.org recording is
            // forwarded, while the YouTube recording and the Netflix download are dropped, in the
            // logged order.
            mapper.DoMapping(created + 25000);
            Assert.Equal(new List<string> { "forward:2", "drop:1", "drop:3" }, listener->Log);
        }

        [Fact]
        public void FollowUpRecordingIsForwardedAtOnce()
        {
            // A follow-up recording, flagged by true, is forwarded at the first mapping pass, even
            // with no time elapsed.
            mapper.AddRecordableItem(Item(1, MetaWebCategory.RECORDABLE_AUDIO, "http://www.example.org/"), true);
            mapper.DoMapping(created);
            Assert.Equal(new List<string> { "forward:1" }, listener->Log);
        }

        [Fact]
        public void FinishedAndProgressUpdatesFindTheirItem()
        {
            mapper.AddDownloadableItem(Item(2, MetaWebCategory.UNDEFINED, "http://www.example.org/"));
            mapper.AddRecordableItem(Item(1, MetaWebCategory.RECORDABLE_AUDIO, "http://www.example.org/"), false);
            // The update and remove calls return true only when the id is in the matching list: id
            // 2 is a download and id 1 is a recording.
            Assert.True(mapper.UpdateDownloadableItemProgress(2, 100));
            Assert.False(mapper.UpdateDownloadableItemProgress(1, 100));
            Assert.True(mapper.UpdateRecordableItemStreamActivity(1, true));
            Assert.True(mapper.RemoveRecordableItem(1));
            Assert.False(mapper.RemoveRecordableItem(2));
        }
    }
}
