/*
 * Keeps local favorite stations in step with a cloud collection for the current account. A round
 * resets the cloud communicator and the timestamp when the account has changed. It then merges the
 * remote and local records, keeping the newer copy of each, uploads the local winners, stores the
 * remote winners locally and adjusts the local lists. The newest Modified value among local
 * records changed since the stored stamp becomes the new stamp, so the next round looks only at
 * later changes.
 */
using System;
using System.Collections.Generic;
using ManagedInterfaces;
using AudialsComponents.AudialsSync;
using AudialsComponents.Favorites;
using AudialsComponents;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace AutoRip
{
	public partial class FavoriteSynchronizer : AudialsSynchronizerInterface
	{
		public unsafe FavoriteSynchronizer(FavoriteStationsRepositoryInterface localRepository, ITormeraLogin audialsLogin)
		{
			this.localRepository = localRepository;
			this.audialsLogin = audialsLogin;
			this.lastSyncTimeStamp = Module1.GetLastSynchTimeStamp(Module1.GetFavoritesSettings());
			this.cloud = new AudialsCloudComunicator(audialsLogin.getCurrentAccount(), AudialsCloudComunicator.eCollection.COLLECTION_FAVORITES);
			this.justLoggedOut = false;
		}

		// one round: remote records are fetched, merged with the local ones (the newer wins) and both sides updated
		public void Synchronize()
		{
			this.UpdateSyncInfoOnUserChange();
			this.SynchronizeLocalAndRemoteFavorites(new FavoriteToWBOConverter().ConvertBack(this.cloud.GetWBOs()));
			this.justLoggedOut = false;
			this.UpdateLastSyncTimeStamp(this.FindLastSynchTimeStamp(this.localRepository.GetFavoritesModifiedSince(this.lastSyncTimeStamp)));
		}

		private void UploadFavorites(List<FavoriteStationInterface> favorites)
		{
			if (favorites.Count > 0)
			{
				AudialsCloudResponse response = this.cloud.UpdateWBO(new FavoriteToWBOConverter().Convert(favorites));
				if (!response.Succeeded)
				{
					throw new System.Net.WebException(response.Message);
				}
			}
		}

		/// <summary>
		/// On an account change a new communicator is made and the stamp is reset to 0, so every
		/// local record counts as modified. If the login state is then offline, the next merge runs
		/// the logout branch.
		/// </summary>
		private void UpdateSyncInfoOnUserChange()
		{
			if (this.cloud.UserAccount != this.audialsLogin.getCurrentAccount())
			{
				this.cloud = new AudialsCloudComunicator(this.audialsLogin.getCurrentAccount(), AudialsCloudComunicator.eCollection.COLLECTION_FAVORITES);
				this.lastSyncTimeStamp = 0.0;
				if (this.audialsLogin.getDataModel().LoginState == EnumLoginState.LOGIN_OFFLINE)
				{
					this.justLoggedOut = true;
				}
			}
		}

		private double FindLastSynchTimeStamp(List<FavoriteStationInterface> favorites)
		{
			double result = 0.0;
			foreach (FavoriteStationInterface favoriteStationInterface in favorites)
			{
				if (favoriteStationInterface.Modified > result)
				{
					result = favoriteStationInterface.Modified;
				}
			}
			return result;
		}

		private unsafe void UpdateLastSyncTimeStamp(double timeStamp)
		{
			// The stamp only moves forward, and NaN is ignored. For example, with a stored stamp
			// of 500, an empty local list yields 0 and leaves it unchanged.
			if (!double.IsNaN(timeStamp) && timeStamp > this.lastSyncTimeStamp)
			{
				this.lastSyncTimeStamp = timeStamp;
				Module1.SetLastSynchTimeStamp(Module1.GetFavoritesSettings(), this.lastSyncTimeStamp);
			}
		}

		private void SynchronizeLocalAndRemoteFavorites(List<FavoriteStationInterface> remoteFavorites)
		{
			// After a logout, each remote record whose StationId is not -1 is uploaded again with
			// the same id, list name and sort index but -1 in the other two fields. The remote set
			// is then emptied, so this round stores nothing remote locally.
			if (this.justLoggedOut)
			{
				List<FavoriteStationInterface> list = new List<FavoriteStationInterface>();
				foreach (FavoriteStationInterface favoriteStationInterface in remoteFavorites)
				{
					if (favoriteStationInterface.StationId != -1)
					{
						FavoriteStation item = new FavoriteStation(favoriteStationInterface.Id, -1, -1, favoriteStationInterface.ListName, favoriteStationInterface.sortIndex);
						list.Add(item);
					}
				}
				List<WeaveBasicObject> wboList = new FavoriteToWBOConverter().Convert(list);
				AudialsCloudResponse audialsCloudResponse = this.cloud.UpdateWBO(wboList);
				if (!audialsCloudResponse.Succeeded)
				{
					throw new System.Net.WebException(audialsCloudResponse.Message);
				}
				remoteFavorites.Clear();
			}
			List<FavoriteStationInterface> localFavorites = this.localRepository.GetFavoritesModifiedSince(this.lastSyncTimeStamp);
			int i = 0;
			while (i < localFavorites.Count)
			{
				// A record held on both sides keeps the local copy if it is new or its Modified
				// value is later; for example, local 120 against remote 100 drops the remote copy.
				// Otherwise the local copy is dropped, and i stays put because RemoveAt shifts the
				// next item into slot i.
				int remoteIndex = remoteFavorites.IndexOf(localFavorites[i]);
				if (-1 != remoteIndex)
				{
					if (localFavorites[i].IsNew || localFavorites[i].Modified > remoteFavorites[remoteIndex].Modified)
					{
						remoteFavorites.RemoveAt(remoteIndex);
					}
					else
					{
						localFavorites.RemoveAt(i);
						continue;
					}
				}
				i++;
			}
			// The upload runs before any local write, so an upload failure throws before remote
			// records reach the local store or the stamp moves.
			this.UploadFavorites(localFavorites);
			this.localRepository.AddOrUpdateFavorites(remoteFavorites);
			this.UpdateLocalFavoriteLists(remoteFavorites);
		}

		private void UpdateLocalFavoriteLists(List<FavoriteStationInterface> remoteFavorites)
		{
			// A list name ends up in listsEmptied only if all its remote records are marked to
			// delete. Local lists that have no favorites and such a name are removed, and names
			// with live records that are missing locally are created.
			HashSet<string> listsWithStations = new HashSet<string>();
			HashSet<string> listsEmptied = new HashSet<string>();
			foreach (FavoriteStationInterface favoriteStationInterface in remoteFavorites)
			{
				if (favoriteStationInterface.IsMarkedToDelete)
				{
					if (!listsWithStations.Contains(favoriteStationInterface.ListName))
					{
						listsEmptied.Add(favoriteStationInterface.ListName);
					}
				}
				else
				{
					listsWithStations.Add(favoriteStationInterface.ListName);
					listsEmptied.Remove(favoriteStationInterface.ListName);
				}
			}
			foreach (FavoriteListInterface favoriteListInterface in this.localRepository.GetFavoriteLists(false))
			{
				if (favoriteListInterface.FavoritesCount == 0 && listsEmptied.Contains(favoriteListInterface.Name))
				{
					this.localRepository.RemoveFavoriteList(favoriteListInterface.Name);
				}
				else
				{
					listsWithStations.Remove(favoriteListInterface.Name);
				}
			}
			foreach (string listName in listsWithStations)
			{
				this.localRepository.AddFavoritesList(listName);
			}
		}

		private FavoriteStationsRepositoryInterface localRepository;

		private ITormeraLogin audialsLogin;

		private double lastSyncTimeStamp;

		private AudialsCloudComunicator cloud;

		private bool justLoggedOut;
	}
}
