using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AmazonPurchase;
using Xunit;

namespace Tormera.Tests.Amazon
{
    public class AmazonPluginTest : IDisposable
    {
        // the plug-in signs its requests with its own (placeholder) secret key
        const string PluginSecretKey = "YOUR_SECRET_KEY";

        /// <summary>
        /// The server checks request signatures with the key it is given. The plug-in's own key
        /// lets requests through, and another key makes the call fail.
        /// </summary>
        readonly CatalogueServer catalogue = new CatalogueServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "catalogue.xml"), PluginSecretKey);
        readonly List<SearchResultEventArgs> results = new List<SearchResultEventArgs>();
        readonly List<SearchStatusEventArgs> states = new List<SearchStatusEventArgs>();
        readonly ManualResetEvent searchOver = new ManualResetEvent(false);
        readonly AmazonPlugin plugin;

        public AmazonPluginTest()
        {
            TestSettings.Set("Amazon", "ECommerceServer", catalogue.Url);
            plugin = new AmazonPlugin();
            plugin.newResultEvent += (sender, e) => results.Add(e);
            plugin.searchStateEvent += (sender, e) =>
            {
                states.Add(e);
                // Ended, stoped, error or any other final state releases the waiting test.
                if (e.State != SearchStatusEventArgs.searchState.starting && e.State != SearchStatusEventArgs.searchState.progress)
                    searchOver.Set();
            };
        }

        public void Dispose()
        {
            ShutDown(plugin);
            catalogue.Dispose();
        }

        // Mono's stand-in browser engine is switched off for every browser when any one of them is
        // disposed, so a plug-in's browser thread must have ended before the next plug-in starts.
        static void ShutDown(AmazonPlugin plugin)
        {
            plugin.ShutDown();
            // amazonThread is private, so it is read by reflection. GetField gives null for a
            // missing name, and GetValue would then throw. Join fails the test after 10 seconds.
            var thread = (Thread)typeof(AmazonPlugin).GetField("amazonThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(plugin);
            Assert.True(thread.Join(10000));
        }

        [Fact]
        public void SearchReportsEveryPricedAlbumAndTrackPageByPage()
        {
            plugin.SearchStart("moon");
            Assert.True(searchOver.WaitOne(60000));

            // The catalogue holds 15 hits over two ItemSearch pages, but only 12 are reported. The
            // last state carries 15 as the total and 12 as the current count.
            Assert.Equal(12, results.Count);
            Assert.Equal(new[] { "ItemSearch", "ItemSearch" }, catalogue.Requests);
            Assert.Equal(SearchStatusEventArgs.searchState.starting, states.First().State);
            Assert.Equal(SearchStatusEventArgs.searchState.ended, states.Last().State);
            Assert.Equal(15, states.Last().TotalResults);
            Assert.Equal(12, states.Last().CurrentResult);
            // The twelve states after starting are all progress, and the last state is ended.
            Assert.All(states.Skip(1).Take(12), s => Assert.Equal(SearchStatusEventArgs.searchState.progress, s.State));
            SearchResultEventArgs album = results.Single(r => r.Name == "Moon Safari");
            Assert.True(album.IsAlbum);
            Assert.Equal(10, album.NumberOfTracks);
            // An album has no preview URL, while a track's preview URL ends with its ASIN.
            Assert.Null(album.PreviewURL);
            SearchResultEventArgs track = results.Single(r => r.Name == "Moon River");
            Assert.False(track.IsAlbum);
            Assert.EndsWith(track.ASIN, track.PreviewURL);
            Assert.DoesNotContain(results, r => r.Name == "Blue Moon" || r.Name.StartsWith("From the Earth"));
        }

        [Fact]
        public void CreateAccountLogsWhenNoBrowserStarts()
        {
            var log = new StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(log);
            System.Diagnostics.Trace.Listeners.Add(listener);
            string path = Environment.GetEnvironmentVariable("PATH");
            // An empty PATH leaves no program to launch as a browser. The finally block restores
            // PATH and removes the listener even if CreateAccount throws.
            Environment.SetEnvironmentVariable("PATH", "");
            try
            {
                plugin.CreateAccount();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                System.Diagnostics.Trace.Listeners.Remove(listener);
            }
            listener.Flush();
            Assert.Contains("Failed to launch default browser", log.ToString());
        }

        [Fact]
        public void SearchStopsAtTheNextCheck()
        {
            // Stopping from the first result handler leaves one result and state stoped, and the
            // second page is never requested.
            plugin.newResultEvent += (sender, e) => plugin.SearchStop();
            plugin.SearchStart("moon");
            Assert.True(searchOver.WaitOne(60000));
            Assert.Single(results);
            Assert.Equal(SearchStatusEventArgs.searchState.stoped, states.Last().State);
            Assert.Equal(1, states.Last().CurrentResult);
            Assert.Equal(new[] { "ItemSearch" }, catalogue.Requests);
        }

        [Theory]
        [InlineData("no such music", PluginSecretKey)]
        [InlineData("moon", "another secret")]
        public void NoMatchOrAFailedCallEndsInError(string keyword, string serverSecret)
        {
            using (var other = new CatalogueServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "catalogue.xml"), serverSecret))
            {
                TestSettings.Set("Amazon", "ECommerceServer", other.Url);
                var search = new AmazonPlugin();
                var over = new ManualResetEvent(false);
                var reported = new List<SearchStatusEventArgs.searchState>();
                search.searchStateEvent += (sender, e) => { reported.Add(e.State); over.Set(); };
                search.SearchStart(keyword);
                Assert.True(over.WaitOne(60000));
                Assert.Equal(SearchStatusEventArgs.searchState.error, Assert.Single(reported));
                // Shut down inside the using block, so its thread has ended before this server is
                // disposed.
                ShutDown(search);
            }
        }

        // a new music folder, with the download helper registered for it
        static string RegisterDownloadHelper()
        {
            // A Guid in the name gives each purchase test its own music folder.
            string music = Path.Combine(TestSettings.Folder, "music-" + Guid.NewGuid());
            Directory.CreateDirectory(music);
            // Registers the helper's executable path and the music folder. AMD_IsInstalled reports
            // true until Unregister runs in the finally block.
            AmazonDownloader.Register(Path.Combine(TestSettings.Folder, "amd", "AmazonMP3Downloader.exe"), music);
            return music;
        }

        [Fact]
        public void BuyTrackFollowsTheDownloadHelper()
        {
            string music = RegisterDownloadHelper();
            var progress = new List<BuyProgressEventArgs>();
            var ended = new ManualResetEvent(false);
            plugin.buyProgressEvent += (sender, e) =>
            {
                lock (progress) progress.Add(e);
                if (e.Type == BuyProgressEventArgs.progressType.ended)
                    ended.Set();
            };
            try
            {
                Assert.True(plugin.AMD_IsInstalled());
                // Before any download, BuyTrack makes one ItemLookup request and writes
                // ShowCompletedDialog as 0 into the helper's settings file.
                plugin.BuyTrack("B00TRK0013", "http://www.amazon.de/dp/B00TRK0013");
                Assert.Contains("<pref key=\"ShowCompletedDialog\">0</pref>", File.ReadAllText(AmazonDownloader.SettingsFile));
                Assert.Equal(new[] { "ItemLookup" }, catalogue.Requests);

                // Download acts as the helper finishing track 1. It returns the mp3 path that the
                // plug-in's last event must name.
                string mp3 = AmazonDownloader.Download(music, 1, "Moon River", 3);
                Assert.True(ended.WaitOne(10000));
                // The handler also locks the list while adding, so these reads do not overlap a
                // late event.
                lock (progress)
                {
                    // The expected order is negotiating first, then at least one downloadmp3 for
                    // this ASIN with bytes counted. The last event names the mp3 as track 1 of 1.
                    Assert.Equal(BuyProgressEventArgs.progressType.negotiating, progress.First().Type);
                    Assert.Contains(progress, e => e.Type == BuyProgressEventArgs.progressType.downloadmp3 && e.Downloaded > 0 && e.ASIN == "B00TRK0013");
                    BuyProgressEventArgs last = progress.Last();
                    Assert.Equal(mp3, last.FullFilePath);
                    Assert.Equal(1, last.TrackNumber);
                    Assert.Equal(1, last.TrackCount);
                }
            }
            finally
            {
                AmazonDownloader.Unregister();
            }
            Assert.False(plugin.AMD_IsInstalled());
        }

        [Fact]
        public void CancelledDownloadEndsNothing()
        {
            string music = RegisterDownloadHelper();
            // An mp3 already in the folder before the purchase must not be taken as its result.
            File.WriteAllText(Path.Combine(music, "Earlier purchase.mp3"), "");
            var progress = new List<BuyProgressEventArgs>();
            var downloading = new ManualResetEvent(false);
            plugin.buyProgressEvent += (sender, e) =>
            {
                lock (progress) progress.Add(e);
                if (e.Type == BuyProgressEventArgs.progressType.downloadmp3)
                    downloading.Set();
            };
            try
            {
                plugin.BuyTrack("B00ALB0001", "http://www.amazon.de/dp/B00ALB0001");
                string temp = Path.Combine(music, "AMZ1.tmp");
                // A 1000-byte AMZ1.tmp acts as a download in progress and brings downloadmp3
                // events. Deleting it with no new mp3 acts as a cancel.
                File.WriteAllBytes(temp, new byte[1000]);
                Assert.True(downloading.WaitOne(10000));
                File.Delete(temp);
                // Three seconds give the plug-in time to notice the cancel, and no ended event may
                // arrive in that time.
                Thread.Sleep(3000);
                lock (progress)
                    Assert.DoesNotContain(progress, e => e.Type == BuyProgressEventArgs.progressType.ended);
            }
            finally
            {
                AmazonDownloader.Unregister();
            }
        }
    }
}
