/*
 * Favourite station record with two ways in. The five-argument constructor rebuilds a known entry
 * with its stored id and UberId. The four-argument constructor makes a new entry with a fresh GUID
 * id, UberId -1, a Name and IsNew set.
 */
using System;

namespace AudialsComponents.Favorites
{
    // A station in a favourites list; a deletion marker has StationId -1. Two are the same when their Id is.
    public class FavoriteStation : FavoriteStationInterface
    {
        public FavoriteStation(string id, int stationId, int uberId, string listName, int sortIndex)
        {
            Id = id;
            StationId = stationId;
            UberId = uberId;
            ListName = listName;
            this.sortIndex = sortIndex;
        }

        public FavoriteStation(int stationId, string name, string listName, int sortIndex)
            : this(Guid.NewGuid().ToString(), stationId, -1, listName, sortIndex)
        {
            // Only this constructor sets Name; entries built with the five-argument one have a
            // null Name.
            Name = name;
            IsNew = true;
        }

        public string Id { get; private set; }
        public int StationId { get; private set; }
        public int UberId { get; private set; }
        public string Name { get; private set; }
        public string ListName { get; set; }
        public int sortIndex { get; set; }
        public double Modified { get; set; }
        public bool IsNew { get; set; }

        public bool IsMarkedToDelete
        {
            // StationId alone decides this, so an entry created with StationId -1 also counts as
            // marked.
            get { return StationId == -1; }
        }

        public override bool Equals(object obj)
        {
            FavoriteStationInterface other = obj as FavoriteStationInterface;
            // Any FavoriteStationInterface implementation with an equal Id matches, whatever its
            // StationId or list.
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
