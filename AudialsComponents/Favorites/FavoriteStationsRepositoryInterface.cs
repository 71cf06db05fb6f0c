/*
 * Storage contract for favourite stations and lists: read the stations changed since a time stamp,
 * add or update stations, remove them by id, and list, add, rename or remove favourite lists.
 */
using System.Collections.Generic;
using ManagedInterfaces;

namespace AudialsComponents.Favorites
{
    public interface FavoriteStationsRepositoryInterface
    {
        List<FavoriteStationInterface> GetFavoritesModifiedSince(double timeStamp);
        void AddOrUpdateFavorites(List<FavoriteStationInterface> favorites);
        List<FavoriteListInterface> GetFavoriteLists(bool onlySelectable);
        void RemoveFavoriteList(string name);
        void AddFavoritesList(string name);
        void RemoveFavorites(List<string> ids);
        void RenameFavoriteList(string name, string newName);
    }
}
