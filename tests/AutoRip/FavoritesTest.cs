/*
 * Tests favourite station lists kept by RadioBussinessLogic, both in a local database file and
 * through cloud synchronisation. The constructor loads the test settings and registers stations
 * 701 to 703 in the server map, because only mapped stations can be added as favourites. Each test
 * opens repositories through Repository, which sets the static FavoriteStationsDb.FilePath before
 * the database object is built. Every new logic over the same file sees what earlier instances
 * stored there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AudialsComponents.AudialsSync;
using AudialsComponents.Favorites;
using AutoRip;
using BelsaTra.DataBase;
using ManagedInterfaces;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    /// <summary>
    /// Tests in one named xUnit collection run one after another, which fits the single static
    /// database path they all change.
    /// </summary>
    [Collection("favourites database")]
    public unsafe class FavoritesTest
    {
        public FavoritesTest()
        {
            TestSettings.Use();
            CServerMap.GetInstance()->AddServer(701, "Rock FM", CSHServerInfo.StreamType.eTypeMPEG3, 128);
            CServerMap.GetInstance()->AddServer(702, "Jazz FM", CSHServerInfo.StreamType.eTypeMPEG3, 128);
            CServerMap.GetInstance()->AddServer(703, "Blues FM", CSHServerInfo.StreamType.eTypeMPEG3, 128);
        }

        /// <summary>
        /// The database opens its file only once a repository is constructed over it (see
        /// DatabaseFileOpensAndCloses), so FilePath must be set before that point.
        /// </summary>
        static FavoriteStationsRepository Repository(string file)
        {
            FavoriteStationsDb.FilePath = file;
            return new FavoriteStationsRepository(new FavoriteStationsDb());
        }

        static string NewFile()
        {
            // A new GUID name per call gives each logic an empty database, so lists from earlier
            // tests never leak in.
            return Path.Combine(TestSettings.Folder, Guid.NewGuid() + ".db");
        }

        static List<int> Stations(RadioBussinessLogic logic)
        {
            return logic.FavoriteStations.Select(f => f.StationId).ToList();
        }

        [Fact]
        public void ListsAndStationsAreKeptInTheDatabase()
        {
            string file = NewFile();
            var logic = new RadioBussinessLogic(new RadioDataModel(), Repository(file), null);

            logic.AddFavoriteList("Rock");
            logic.AddFavoriteStations(new List<int> { 701, 702, 703 });
            Assert.Equal(new List<int> { 701, 702, 703 }, Stations(logic));
            // MoveFavoriteStation(2, 0) takes the item at index 2 and inserts it at index 0,
            // turning [701, 702, 703] into [703, 701, 702].
            logic.MoveFavoriteStation(2, 0);
            Assert.Equal(new List<int> { 703, 701, 702 }, Stations(logic));
            logic.RenameFavoriteList("Rock", "Guitars");
            Assert.Equal("Guitars", logic.DataModel.CurrentFavoriteList.Name);
            logic.RemoveFavoriteStations(new List<int> { 701 });
            Assert.Equal(new List<int> { 703, 702 }, Stations(logic));

            // A second logic with a fresh data model over the same file shows that the rename, the
            // order and the removal were written to disk, not only kept in memory.
            var reopened = new RadioBussinessLogic(new RadioDataModel(), Repository(file), null);
            Assert.Equal("Guitars", reopened.DataModel.CurrentFavoriteList.Name);
            Assert.Equal(2, reopened.DataModel.CurrentFavoriteList.FavoritesCount);
            Assert.Equal(new List<int> { 703, 702 }, Stations(reopened));
            Assert.Equal(new[] { "Guitars" }, reopened.DataModel.GetFavoriteLists(l => l.FavoritesCount > 0).Select(l => l.Name));

            reopened.AddFavoriteList("Jazz");
            // Deleting the current list makes the remaining list, Jazz, current, and it holds no
            // stations.
            reopened.DeleteFavoriteList("Guitars");
            Assert.Equal("Jazz", reopened.DataModel.CurrentFavoriteList.Name);
            Assert.Empty(Stations(reopened));
            Assert.Equal(new[] { "Jazz" }, Repository(file).GetFavoriteLists(false).Select(l => l.Name));
        }

        [Fact]
        public void NoListOrAnExistingNameChangesNothing()
        {
            string file = NewFile();
            var logic = new RadioBussinessLogic(new RadioDataModel(), Repository(file), null);
            // No favourite list exists yet, so adding a station writes nothing to the database.
            logic.AddFavoriteStations(new List<int> { 701 });
            Assert.Empty(Repository(file).GetFavoritesModifiedSince(0));

            logic.AddFavoriteList("Rock");
            // Adding a list whose name already exists is refused, leaving a single list.
            logic.AddFavoriteList("Rock");
            Assert.Single(logic.DataModel.Favorites);
            // Station 799 is not in the server map and 702 is not in the list, so both calls leave
            // the list empty.
            logic.AddFavoriteStations(new List<int> { 799 });
            logic.RemoveFavoriteStations(new List<int> { 702 });
            Assert.Empty(Stations(logic));
        }

        [Fact]
        public void DatabaseFileOpensAndCloses()
        {
            string file = NewFile();
            FavoriteStationsDb.FilePath = file;
            Assert.False(FavoriteStationsDb.IsGood());
            using (var db = new FavoriteStationsDb())
            {
                Assert.False(db.IsOpen());
                new FavoriteStationsRepository(db);
                Assert.True(db.IsOpen());
                Assert.True(FavoriteStationsDb.IsGood());
                db.Close();
                Assert.False(db.IsOpen());
            }
        }

        [Fact]
        public void TwoCopiesOfOneAccountConverge()
        {
            using (var cloud = new CloudServer())
            {
                TestSettings.Set("Cloud", "ServerUrl", cloud.ServerUrl);
                var login = new TormeraLogin(null);
                // The login is stored in the settings. The two logics below each create their own
                // login and use separate database files, acting as two computers that share the
                // account.
                login.LogIn("sync-" + Guid.NewGuid().ToString("N"), "pw");
                var first = new RadioBussinessLogic(new RadioDataModel(), Repository(NewFile()), new TormeraLogin(null));
                var second = new RadioBussinessLogic(new RadioDataModel(), Repository(NewFile()), new TormeraLogin(null));

                first.AddFavoriteList("Road");
                first.AddFavoriteStations(new List<int> { 701, 702, 703 });
                // The first sync uploads from first and the second downloads into second, so
                // second then shows list Road with 701, 702 and 703.
                first.SynchronizeFavorites();
                second.SynchronizeFavorites();
                Assert.Equal("Road", second.DataModel.CurrentFavoriteList.Name);
                Assert.Equal(new List<int> { 701, 702, 703 }, Stations(second));

                // Traced: first moves index 0 to 2, giving [702, 703, 701]. Second moves index 2
                // to 0, giving [703, 701, 702], then removes 702, giving [703, 701].
                first.MoveFavoriteStation(0, 2);
                // The pause makes second's edits carry a later time than first's move. After
                // syncing first, second and first again, both copies must equal second's [703,
                // 701].
                System.Threading.Thread.Sleep(20);
                second.MoveFavoriteStation(2, 0);
                second.RemoveFavoriteStations(new List<int> { 702 });
                first.SynchronizeFavorites();
                second.SynchronizeFavorites();
                first.SynchronizeFavorites();

                Assert.Equal(Stations(second), Stations(first));
                Assert.Equal(new List<int> { 703, 701 }, Stations(first));
                Assert.True(Module1.GetLastSynchTimeStamp(Module1.GetFavoritesSettings()) > 0);
                login.LogOut();
            }
        }

        [Fact]
        public void StoredAccountSyncsAtStartAndLogOutReplacesTheLoggedOutCollection()
        {
            using (var cloud = new CloudServer())
            {
                TestSettings.Set("Cloud", "ServerUrl", cloud.ServerUrl);
                new TormeraLogin(null).LogIn("start-" + Guid.NewGuid().ToString("N"), "pw");
                var otherComputer = new RadioBussinessLogic(new RadioDataModel(), Repository(NewFile()), new TormeraLogin(null));
                otherComputer.AddFavoriteList("Road");
                otherComputer.AddFavoriteStations(new List<int> { 701, 702 });
                otherComputer.SynchronizeFavorites();

                // A new empty database path followed by Restart acts as the program starting on
                // another computer with the stored account. The startup sync must fill its
                // favourites with 701 and 702.
                FavoriteStationsDb.FilePath = NewFile();
                var interfaces = TestComponent.Restart();
                Assert.Equal(new List<int> { 701, 702 }, Stations((RadioBussinessLogic)AutoRipAudialsComponent.Instance().GetBussinessLogic()));

                // A communicator built on a fresh TormeraLoginAccount reaches the logged-out
                // favourites collection; a record for station 703 is uploaded there before logging
                // out.
                var loggedOut = new AudialsCloudComunicator(new TormeraLoginAccount(), AudialsCloudComunicator.eCollection.COLLECTION_FAVORITES);
                var earlier = new FavoriteStation(703, "Blues FM", "Road", 0);
                loggedOut.UpdateWBO(new FavoriteToWBOConverter().Convert(new List<FavoriteStationInterface> { earlier }));
                ((TormeraLogin)interfaces.getTormeraLogin()).LogOut();
                // After LogOut the logged-out collection holds the account's stations 701 and 702,
                // and the earlier record is kept under its id with StationId -1.
                var records = new FavoriteToWBOConverter().ConvertBack(loggedOut.GetWBOs());
                Assert.Equal(-1, records.Single(f => f.Id == earlier.Id).StationId);
                Assert.Equal(new[] { 701, 702 }, records.Where(f => f.Id != earlier.Id).Select(f => f.StationId).OrderBy(id => id));
            }
        }
    }
}
