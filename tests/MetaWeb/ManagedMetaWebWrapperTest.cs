/*
 * Tests ManagedMetaWebWrapper. Item and stream callbacks are passed on to listeners in the order
 * they arrive, and items are counted per kind (audio or video) by processing state. Items are kept
 * by id and listed newest first, and items cached by an earlier run are loaded from a file on
 * request. Disposing a pure-audio item deletes its files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MetaWeb;
using TormeraItems;
using Xunit;

namespace Tormera.Tests.MetaWeb
{
    public class ManagedMetaWebWrapperTest
    {
        /// <summary>
        /// Logs each callback as a short string, so the whole sequence can be compared with one
        /// list.
        /// </summary>
        class Listener : IMetaWebListener
        {
            public readonly List<string> events = new List<string>();
            public void OnNewDownloadItem(MetaWebItemInfo info, ManagedTormeraItemState state) { events.Add("new " + info.MetaWebId); }
            public void OnStreamCreated(int id, string desc, bool isRecordable, IntPtr videoHWnd, IntPtr appHWnd, ulong downloadTotalSize) { events.Add("created " + id); }
            public void OnStreamDestroyed(int id) { events.Add("destroyed " + id); }
            public void OnStreamStarted(int id) { events.Add("started " + id); }
            public void OnStreamProgress(int id, ulong progress) { events.Add("progress " + id + " " + progress); }
            public void OnStreamFinished(int id, long duration, bool isCached) { events.Add("finished " + id); }
            public void OnStreamStopped(int id, bool failed) { events.Add("stopped " + id); }
            public void AskUserToOpenBrowser(string url) { events.Add("browser " + url); }
        }

        /// <summary>
        /// Builds an item with only the video flag and processing state set, the two values the
        /// state counts in these tests vary.
        /// </summary>
        static MetaWebTormeraItem Item(int id, bool video, ProcessingStateType state)
        {
            var item = new MetaWebTormeraItem(id);
            item.info.IsVideo = video;
            item.tormeraItem.ProcessingState = state;
            return item;
        }

        [Fact]
        public void ListenersSeeItemsAndStreamEventsAndCountsComeOut()
        {
            var wrapper = new ManagedMetaWebWrapper();
            var listener = new Listener();
            // AddMetaWebListener returns the current items, which is an empty list before any item
            // arrives when no cache is requested.
            Assert.Empty(wrapper.AddMetaWebListener(listener, false));

            wrapper.OnNewMetaWebItem(Item(1, false, ProcessingStateType.TOBEPROCESSED_PROCESSINGTYPE));
            wrapper.OnNewMetaWebItem(Item(2, false, ProcessingStateType.DONE_PROCESSINGTYPE));
            wrapper.OnNewMetaWebItem(Item(3, true, ProcessingStateType.PROCESSING_PROCESSINGTYPE));
            wrapper.OnStreamCreated(3, "clip", true, IntPtr.Zero, IntPtr.Zero, 100);
            wrapper.OnStreamStarted(3);
            wrapper.OnStreamProgress(3, 50);
            wrapper.OnStreamFinished(3, 10, false);
            wrapper.OnStreamStopped(3, false);
            wrapper.OnStreamDestroyed(3);
            wrapper.AskUserToOpenBrowser("http://example.org/");

            Assert.Equal(new List<string> { "new 1", "new 2", "new 3", "created 3", "started 3", "progress 3 50", "finished 3", "stopped 3", "destroyed 3", "browser http://example.org/" }, listener.events);
            ItemsStatesInfo audio = wrapper.GetAudioItemsStatesInfo();
            ItemsStatesInfo video = wrapper.GetVideoItemsStatesInfo();
            // Audio items 1 (to be processed) and 2 (done) give 2 caught, 1 new, 0 processing, so
            // "caught" counts every item of the kind and "new" counts those still to be processed.
            Assert.Equal(new[] { 2, 1, 0 }, new[] { audio.caughtItems, audio.newItems, audio.processingItems });
            // The one video item, which is processing, gives 1 caught, 0 new, 1 processing.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { video.caughtItems, video.newItems, video.processingItems });
            // Items are listed newest first: 3, 2, 1.
            Assert.Equal(new[] { 3, 2, 1 }, wrapper.GetAllItems().ConvertAll(i => i.info.MetaWebId));
            Assert.Equal(2, wrapper.GetMetaWebItem(2).info.MetaWebId);
            Assert.Null(wrapper.GetMetaWebItem(9));

            wrapper.RemoveMetaWebListener(listener);
            // Once the listener is removed, later stream events no longer reach it.
            wrapper.OnStreamStarted(4);
            Assert.DoesNotContain("started 4", listener.events);
            // RemoveAllItems returns the removed items, here all three.
            Assert.Equal(3, wrapper.RemoveAllItems().Count);
            Assert.Empty(wrapper.GetAllItems());
        }

        [Fact]
        public void ItemsOfAnEarlierRunComeWithTheList()
        {
            string cache = Path.Combine(TestSettings.Folder, "caught.txt");
            Directory.CreateDirectory(TestSettings.Folder);
            // The cache holds one JSON object per line, with every field, including id and
            // isVideo, stored as a string.
            File.WriteAllLines(cache, new[] { "{\"id\":\"5\",\"category\":\"PURE_AUDIO\",\"isVideo\":\"False\",\"fileName\":\"song.mp3\",\"state\":\"DONE_PROCESSINGTYPE\"}" });
            var wrapper = new ManagedMetaWebWrapper { cachedItemsFilePath = cache };
            wrapper.OnNewMetaWebItem(Item(6, false, ProcessingStateType.TOBEPROCESSED_PROCESSINGTYPE));

            // Passing true loads the cached item and returns it together with the live item 6.
            List<IMetaWebTormeraItem> items = wrapper.AddMetaWebListener(new Listener(), true);

            Assert.Equal(2, items.Count);
            Assert.Equal("song.mp3", wrapper.GetMetaWebItem(5).mw_FileInfo.fileName);
            Assert.Equal(MetaWebCategory.PURE_AUDIO, wrapper.GetMetaWebItem(5).Category);
            // Asking again still gives 2 items, so the cached item is not added a second time.
            Assert.Equal(2, wrapper.AddMetaWebListener(new Listener(), true).Count);
        }

        [Fact]
        public void HideVideoLinksIsAnOption()
        {
            var wrapper = new ManagedMetaWebWrapper();
            TestSettings.Set("Options", "HideVideoLinks", "1");
            // The option follows the setting as it is changed after the wrapper exists: "1" reads
            // as true and "0" as false.
            Assert.True(wrapper.GetHideVideoLinks());
            TestSettings.Set("Options", "HideVideoLinks", "0");
            Assert.False(wrapper.GetHideVideoLinks());
        }

        [Fact]
        public void DisposingAPureAudioItemDeletesItsFiles()
        {
            Directory.CreateDirectory(TestSettings.Folder);
            string file = Path.Combine(TestSettings.Folder, "caught.mp3");
            string backup = Path.ChangeExtension(file, ".wav");
            File.WriteAllText(file, "audio");
            File.WriteAllText(backup, "audio");
            var audio = new MetaWebTormeraItem(1) { Category = MetaWebCategory.PURE_AUDIO };
            audio.mw_FileInfo.fileName = file;
            // A recording item points at the same file through originalFilePath, to show that its
            // disposal leaves the file in place.
            var recording = new MetaWebTormeraItem(2) { Category = MetaWebCategory.RECORDABLE_AUDIO, originalFilePath = file };

            recording.Dispose();
            Assert.True(File.Exists(file));
            audio.Dispose();
            // Disposing the pure-audio item deletes both its file and the .wav file with the same
            // base name.
            Assert.False(File.Exists(file));
            Assert.False(File.Exists(backup));
        }
    }
}
