/*
 * Manages favourite stations and favourite lists on top of a repository, and hands the radio UI
 * its data model, helpers and playback. Each editing method writes to favoritesRepository first
 * and then calls RefreshFavorites, which rebuilds DataModel.Favorites and rebuilds
 * favoriteStations for the current list in sortIndex order. Names for new favourites are read from
 * the native server map, and playback goes through the native ripper thread manager. Synchronizing
 * through FavoriteSynchronizer is possible only when a login was passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AudialsComponents.Favorites;
using IW.IWWFArchDetection;
using NLogger;
using System.Runtime.InteropServices;
using AudialsComponents.Registration;
using ManagedInterfaces;
using AutoRip.properties;
using AudialsComponents.RestoreList;
using AudialsComponents;
using System.Collections.Concurrent;
using SyvoNix;

namespace AutoRip
{
    partial class RadioBussinessLogic : IRadioBussinessLogic {

        private RadioDataModel radioDataModel;
        private StationProposalsDataModel stationProposalsDataModel;
        private unsafe CRipModeUIHelper* m_pRipModeUIHelper;
        private unsafe CRipperListHelper* ripperListHelper;

        private unsafe FavouriteStationChangedNotifier* favouriteStationChangedNotifier;
        /// <summary>
        /// Holds only the current list's favourites, ordered by sortIndex. RefreshFavorites
        /// replaces the whole list rather than editing it, so positions used by MoveFavoriteStation
        /// are valid only until the next refresh.
        /// </summary>
        private List<FavoriteStationInterface> favoriteStations;
        private FavoriteStationsRepositoryInterface favoritesRepository = null;
        private FavoriteSynchronizer favoritesSynchronizer;
        private unsafe CStationLogoHelper* m_logoHelper;
        private CServerInfoOperationManager serverInfoOperationManager;

        private IRadioItemsGUIListInterface radioItemsGUIListInterface;

        /// <summary>
        /// Takes each name from the native server map and skips ids the map does not know. With no
        /// current list the result is empty, so AddFavoriteStations then stores nothing.
        /// </summary>
        private unsafe List<FavoriteStationInterface> CreateFavoriteStationsFromId(List<int> stationIdList) {
            List<FavoriteStationInterface> favorites = new List<FavoriteStationInterface>(stationIdList.Count);
            if (null != DataModel.CurrentFavoriteList) {
                CServerMap* smap = CServerMap.GetInstance();
                smap->LockMap(false, 0);
                foreach (int stationId in stationIdList) {
                    CServerInfo* server = smap->GetServerInfoById(stationId, false);
                    if (null != server) {
                        favorites.Add(new FavoriteStation(stationId,
                                                          CStringExtractor.extract_bstr(server->GetServerName()),
                                                          radioDataModel.CurrentFavoriteList.Name,
                                                          -1));
                    }                    
                }
                smap->UnlockMap(true);
            }
            return favorites;
        }

        /// <summary>
        /// Refreshes at the end, so the repository must already work here and DataModel.Favorites
        /// is filled on construction. Without a login, favoritesSynchronizer stays null and
        /// SynchronizeFavorites does nothing.
        /// </summary>
        public RadioBussinessLogic(RadioDataModel dataModel, FavoriteStationsRepositoryInterface repository, ITormeraLogin login) {
            radioDataModel = dataModel;
            stationProposalsDataModel = new StationProposalsDataModel();
            favoritesRepository = repository;
            favoriteStations = new List<FavoriteStationInterface>();
            serverInfoOperationManager = new CServerInfoOperationManager(dataModel);
            if (null != login) {
                favoritesSynchronizer = new FavoriteSynchronizer(repository, login);
            }
            RefreshFavorites();
        }

        /// <summary>
        /// Returns false without asking the ripper when the server map has no entry for serverId;
        /// otherwise it returns what Play reports.
        /// </summary>
        private unsafe bool playRadioItem(int serverId) {
            if (null == CServerMap.GetInstance()->GetServerInfoById(serverId, false)) {
                return false;
            }
            return CRipperThreadManager.GetInstance()->Play(serverId);
        }

        // reloads the lists from the repository and the stations of the current list
        private void RefreshFavorites() {
            // The current list is saved before Favorites is cleared and is kept even if the
            // repository no longer has it. The first loaded list becomes current only when none
            // was current, and with no lists loaded the current list is left unchanged.
            FavoriteListInterface current = radioDataModel.CurrentFavoriteList;
            DataModel.Favorites.Clear();
            foreach (FavoriteListInterface list in favoritesRepository.GetFavoriteLists(false)) {
                DataModel.Favorites.Add(list);
            }
            if (DataModel.Favorites.Count > 0) {
                radioDataModel.CurrentFavoriteList = current ?? DataModel.Favorites[0];
            }
            // Keeps favourites that are not marked for deletion and whose list name matches the
            // current list. With no current list the result is empty.
            favoriteStations = favoritesRepository.GetFavoritesModifiedSince(double.MinValue)
                .Where(f => !f.IsMarkedToDelete && null != radioDataModel.CurrentFavoriteList && f.ListName == radioDataModel.CurrentFavoriteList.Name)
                .OrderBy(f => f.sortIndex)
                .ToList();
        }

        private void SelectFavoriteList(string name) {
            // A fresh FavoriteList holding only the name is set first, so the refresh keeps it as
            // current instead of falling back to the first list.
            radioDataModel.CurrentFavoriteList = new FavoriteList(name);
            RefreshFavorites();
        }

        public List<FavoriteStationInterface> FavoriteStations {
            get { return favoriteStations; }
        }

        public void SynchronizeFavorites() {
            if (null != favoritesSynchronizer) {
                favoritesSynchronizer.Synchronize();
                RefreshFavorites();
            }
        }

        public unsafe CRipModeUIHelper* GetRipModeHelper() { return m_pRipModeUIHelper; }
        public unsafe CRipperListHelper* GetRipperListHelper() { return ripperListHelper; }

        public CServerInfoOperationManager getServerInfoOperationManager() {
            return serverInfoOperationManager;
        }

        public IRadioItemsGUIListInterface GetItemsGUIListInterface() {
            return radioItemsGUIListInterface;
        }

        public virtual ManagedInterfaces.IUnmanagedDialogWrapper getRipperDlgWrapper() {
            return new RipperDlgWrapper();
        }

        public virtual IRadioDataModel DataModel { get { return radioDataModel; } }

        public virtual IStationProposalsDataModel getStationsProposalDataModel() {
            return stationProposalsDataModel;
        }

        public virtual bool PlayItem(IRadioItem item) {
            return playRadioItem(item.ServerID);
        }

        public virtual void SetItemsGUIListInterface(IRadioItemsGUIListInterface list) {
            this.radioItemsGUIListInterface = list;
        }

        public virtual void AddFavoriteStations(List<int> stationIdList) {
            favoritesRepository.AddOrUpdateFavorites(CreateFavoriteStationsFromId(stationIdList));
            this.RefreshFavorites();
        }

        public virtual void RemoveFavoriteStations(List<int> stationIdList) {
            List<string> removeIds = new List<string>();
            // Only the current list's favourites are searched, and the first match for each id is
            // taken. Ids not in the current list are ignored.
            foreach (int stationId in stationIdList) {
                foreach (FavoriteStationInterface fav in favoriteStations) {
                    if (fav.StationId == stationId) {
                        removeIds.Add(fav.Id);
                        break;
                    }
                }
            }
            favoritesRepository.RemoveFavorites(removeIds);
            this.RefreshFavorites();
        }

        /// <summary>
        /// index and newIndex are positions in favoriteStations, not sortIndex values. Example with
        /// sortIndex 0..4: moving 1 to 3 gives item 1 the index 3 and shifts items 2 and 3 to 1 and
        /// 2. Moving 3 to 1 gives item 3 the index 1 and shifts items 1 and 2 to 2 and 3. Equal
        /// positions save only that item, unchanged.
        /// </summary>
        public virtual void MoveFavoriteStation(int index, int newIndex) {
            List<FavoriteStationInterface> modified = new List<FavoriteStationInterface>();
            int i;

            // Change index of dragged element
            favoriteStations[index].sortIndex = favoriteStations[newIndex].sortIndex;
            modified.Add(favoriteStations[index]);
            

            // Now change all index between them
            if (index < newIndex) {
                for (i = (index + 1); i <= newIndex; i++) {
                    favoriteStations[i].sortIndex--;
                    modified.Add(favoriteStations[i]);
                }
            } else if (index > newIndex) {
                for (i = newIndex; i < index; i++) {
                    favoriteStations[i].sortIndex++;
                    modified.Add(favoriteStations[i]);
                }
            }

            // Save
            favoritesRepository.AddOrUpdateFavorites(modified);
            this.RefreshFavorites();
        }

        public virtual void AddFavoriteList(string name) {
            FavoriteList favlist = new FavoriteList(name);
            // favlist is a new instance, so this check depends on FavoriteList equality. A
            // duplicate returns before the repository, the model or tracking are touched.
            if (DataModel.Favorites.Contains(favlist)) {
                return;
            }

            this.favoritesRepository.AddFavoritesList(name);
            DataModel.Favorites.Add(favlist);
            this.SelectFavoriteList(name);
            Program.TrackEvent(Program.SPECIAL, "Session", "CreateFavoriteFolder");
        }

        public virtual void DeleteFavoriteList(string listName) {
            favoritesRepository.RemoveFavoriteList(listName);
            FavoriteList favlistModel = new FavoriteList(listName);
            if (null != radioDataModel.CurrentFavoriteList &&
                DataModel.CurrentFavoriteList.Equals(favlistModel)) {
                // AAO-418 - Deleting the current favorite selects a new favorite list to be selected.
                foreach (FavoriteListInterface newSelection in this.DataModel.Favorites) {
                    // Favorites is not refreshed yet and still holds the deleted list, so that
                    // list is skipped and the first other list is selected. If no other list
                    // exists, nothing is selected or refreshed.
                    if (!favlistModel.Equals(newSelection)) {
                        this.SelectFavoriteList(newSelection.Name);
                        break;
                    }
                }
            }
            else {
                this.RefreshFavorites();
            }
        }

        public virtual void RenameFavoriteList(string listName, string newName) {
            favoritesRepository.RenameFavoriteList(listName, newName);
            FavoriteList oldFavList = new FavoriteList(listName);
            if (null != radioDataModel.CurrentFavoriteList &&
                oldFavList.Equals(radioDataModel.CurrentFavoriteList)) {
                // Do not call RefreshFavorites because AAO-1319.
                // Instead, add the new item to the list,
                // because the renamed item must go to the end of list.
                FavoriteList newFavList = new FavoriteList(newName);
                DataModel.Favorites.Add(newFavList);
                // Selecting by the new name is needed, because RefreshFavorites would otherwise
                // keep the old-named list as current and match no stations.
                this.SelectFavoriteList(newName);
            }
            else {
                this.RefreshFavorites();
            }
        }
    }
}
