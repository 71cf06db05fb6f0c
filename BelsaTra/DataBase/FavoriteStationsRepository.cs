/*
 * Persists favourite lists and stations in two SQLite tables, which are created on construction if
 * they are absent. Every statement goes through Command, which binds arguments positionally as
 * @p0, @p1 and so on, and most run through Execute, which disposes them. Lists and favourites are
 * linked only by the list_name text, with no foreign key, so renames and removals update both
 * tables by hand. Reads return either the rows changed after a time stamp or the list names with
 * their live-station counts.
 */
using System;
using System.Collections.Generic;
using AudialsComponents.Favorites;
using ManagedInterfaces;
using Mono.Data.Sqlite;

namespace BelsaTra.DataBase
{
    /// <summary>
    /// The favourite lists and stations in the favourites database. A removed station stays as a
    /// deletion marker (station id -1) so that the removal reaches the cloud; every write stamps
    /// the time of the change (seconds since 1970) for the newer-wins merge.
    /// </summary>
    public class FavoriteStationsRepository : FavoriteStationsRepositoryInterface
    {
        /// <summary>
        /// Opened once in the constructor and used for every command; nothing here closes it.
        /// </summary>
        private readonly FavoriteStationsDb db;

        public FavoriteStationsRepository(FavoriteStationsDb db)
        {
            this.db = db;
            db.Open();
            // Names are the primary key of favorite_lists, and favourites use their text id as
            // key, so INSERT OR REPLACE below overwrites by id.
            Execute("CREATE TABLE IF NOT EXISTS favorite_lists (name TEXT PRIMARY KEY)");
            Execute("CREATE TABLE IF NOT EXISTS favorites (id TEXT PRIMARY KEY, station_id INTEGER, uber_id INTEGER, name TEXT, list_name TEXT, sort_index INTEGER, modified REAL)");
        }

        private static double Now()
        {
            // Subtracting DateTimes ignores their Kind, so UtcNow minus the 1970 epoch yields Unix
            // seconds with a fractional part, which suits the REAL column.
            return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private int Execute(string sql, params object[] values)
        {
            // Returns the number of rows changed, and the command is disposed even if execution
            // throws.
            using (SqliteCommand command = Command(sql, values))
                return command.ExecuteNonQuery();
        }

        private SqliteCommand Command(string sql, object[] values)
        {
            SqliteCommand command = db.Connection.CreateCommand();
            command.CommandText = sql;
            // Parameter names follow argument positions: values {name, now} bind @p0 to name and
            // @p1 to now, so each SQL text must use exactly those indices.
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            // The caller owns the returned command and must dispose it.
            return command;
        }

        public List<FavoriteStationInterface> GetFavoritesModifiedSince(double timeStamp)
        {
            List<FavoriteStationInterface> favorites = new List<FavoriteStationInterface>();
            // The comparison is strictly greater than, so a row stamped exactly at timeStamp is
            // left out. Deletion markers are not filtered and come back too. Rows from all lists
            // are mixed and ordered only by sort_index, and the name column is not read.
            using (SqliteCommand command = Command("SELECT id, station_id, uber_id, list_name, sort_index, modified FROM favorites WHERE modified > @p0 ORDER BY sort_index", new object[] { timeStamp }))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    FavoriteStation favorite = new FavoriteStation(reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2), reader.GetString(3), reader.GetInt32(4));
                    favorite.Modified = reader.GetDouble(5);
                    favorites.Add(favorite);
                }
            }
            return favorites;
        }

        public void AddOrUpdateFavorites(List<FavoriteStationInterface> favorites)
        {
            foreach (FavoriteStationInterface favorite in favorites)
            {
                int sortIndex = favorite.sortIndex;
                // A negative index means append. The new index is one past the list's highest, or
                // 0 for an empty list; with stored indices 0, 1 and 4 it becomes 5. Markers keep
                // their index and still count toward the maximum. Each row is written before the
                // next one is looked at, so several appends to one list get consecutive indices.
                if (sortIndex < 0)
                {
                    using (SqliteCommand command = Command("SELECT COALESCE(MAX(sort_index) + 1, 0) FROM favorites WHERE list_name = @p0", new object[] { favorite.ListName }))
                        sortIndex = Convert.ToInt32(command.ExecuteScalar());
                }
                // The name is stored only when the entry is a concrete FavoriteStation; other
                // implementations write NULL.
                FavoriteStation station = favorite as FavoriteStation;
                // The stored time is always now rather than the entry's own Modified value, and an
                // existing row with the same id is replaced whole.
                Execute("INSERT OR REPLACE INTO favorites (id, station_id, uber_id, name, list_name, sort_index, modified) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    favorite.Id, favorite.StationId, favorite.UberId, station == null ? null : station.Name, favorite.ListName, sortIndex, Now());
            }
        }

        public List<FavoriteListInterface> GetFavoriteLists(bool onlyWithFavorites)
        {
            List<FavoriteListInterface> lists = new List<FavoriteListInterface>();
            // The count skips deletion markers. Lists come out in rowid order, which is insertion
            // order and survives renames because those update in place. A name that appears only
            // as a list_name on favourites, with no favorite_lists row, is not returned.
            using (SqliteCommand command = Command("SELECT l.name, (SELECT COUNT(*) FROM favorites f WHERE f.list_name = l.name AND f.station_id <> -1) FROM favorite_lists l ORDER BY l.rowid", new object[0]))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    FavoriteList list = new FavoriteList(reader.GetString(0)) { FavoritesCount = reader.GetInt32(1) };
                    // With onlyWithFavorites, lists whose favourites are all markers or absent are
                    // dropped.
                    if (!onlyWithFavorites || list.FavoritesCount > 0)
                        lists.Add(list);
                }
            }
            return lists;
        }

        public void RemoveFavoriteList(string name)
        {
            // The list row goes, but its favourites stay as markers still carrying the list name,
            // so the removal can be synced.
            Execute("DELETE FROM favorite_lists WHERE name = @p0", name);
            // Rows already marked keep their older stamp instead of being restamped.
            Execute("UPDATE favorites SET station_id = -1, uber_id = -1, modified = @p1 WHERE list_name = @p0 AND station_id <> -1", name, Now());
        }

        public void AddFavoritesList(string name)
        {
            // Adding a name that already exists is a silent no-op.
            Execute("INSERT OR IGNORE INTO favorite_lists (name) VALUES (@p0)", name);
        }

        public void RemoveFavorites(List<string> ids)
        {
            foreach (string id in ids)
                Execute("UPDATE favorites SET station_id = -1, uber_id = -1, modified = @p1 WHERE id = @p0", id, Now());
        }

        public void RenameFavoriteList(string name, string newName)
        {
            // If newName already names a list, the primary key makes this UPDATE throw, and the
            // favourites are left as they were.
            Execute("UPDATE favorite_lists SET name = @p1 WHERE name = @p0", name, newName);
            // Every favourite of the list, markers included, moves to the new name and is
            // restamped, so the rename reaches the merge.
            Execute("UPDATE favorites SET list_name = @p1, modified = @p2 WHERE list_name = @p0", name, newName, Now());
        }
    }
}
