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
			FavoriteStationInterface favoriteStationInterface = null;
			List<FavoriteStationInterface>.Enumerator enumerator = favorites.GetEnumerator();
			while (enumerator.MoveNext())
			{
				favoriteStationInterface = enumerator.Current;
				if (favoriteStationInterface.Modified > result)
				{
					result = favoriteStationInterface.Modified;
				}
			}
			return result;
		}

		private unsafe void UpdateLastSyncTimeStamp(double timeStamp)
		{
			if (!double.IsNaN(timeStamp) && timeStamp > this.lastSyncTimeStamp)
			{
				this.lastSyncTimeStamp = timeStamp;
				Module1.SetLastSynchTimeStamp(Module1.GetFavoritesSettings(), this.lastSyncTimeStamp);
			}
		}

		private void SynchronizeLocalAndRemoteFavorites(List<FavoriteStationInterface> remoteFavorites)
		{
			List<FavoriteStationInterface> list = null;
			FavoriteStationInterface favoriteStationInterface = null;
			List<FavoriteStationInterface> localFavorites = null;
			if (this.justLoggedOut)
			{
				list = new List<FavoriteStationInterface>();
				List<FavoriteStationInterface>.Enumerator enumerator = remoteFavorites.GetEnumerator();
				while (enumerator.MoveNext())
				{
					favoriteStationInterface = enumerator.Current;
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
			localFavorites = this.localRepository.GetFavoritesModifiedSince(this.lastSyncTimeStamp);
			int i = 0;
			while (i < localFavorites.Count)
			{
				int num = remoteFavorites.IndexOf(localFavorites[i]);
				if (-1 != num)
				{
					if (localFavorites[i].IsNew || localFavorites[i].Modified > remoteFavorites[num].Modified)
					{
						remoteFavorites.RemoveAt(num);
					}
					else
					{
						localFavorites.RemoveAt(i);
						continue;
					}
				}
				i++;
			}
			this.UploadFavorites(localFavorites);
			this.localRepository.AddOrUpdateFavorites(remoteFavorites);
			this.UpdateLocalFavoriteLists(remoteFavorites);
		}

		private void UpdateLocalFavoriteLists(List<FavoriteStationInterface> remoteFavorites)
		{
			FavoriteStationInterface favoriteStationInterface = null;
			FavoriteListInterface favoriteListInterface = null;
			HashSet<string> hashSet = null;
			HashSet<string> hashSet2 = null;
			hashSet = new HashSet<string>();
			hashSet2 = new HashSet<string>();
			string text = null;
			List<FavoriteListInterface> list = null;
			foreach (FavoriteStationInterface item in remoteFavorites)
			{
				favoriteStationInterface = item;
				if (favoriteStationInterface.IsMarkedToDelete)
				{
					if (!hashSet.Contains(favoriteStationInterface.ListName))
					{
						hashSet2.Add(favoriteStationInterface.ListName);
					}
				}
				else
				{
					hashSet.Add(favoriteStationInterface.ListName);
					hashSet2.Remove(favoriteStationInterface.ListName);
				}
			}
			list = this.localRepository.GetFavoriteLists(false);
			foreach (FavoriteListInterface item2 in list)
			{
				favoriteListInterface = item2;
				if (favoriteListInterface.FavoritesCount == 0 && hashSet2.Contains(favoriteListInterface.Name))
				{
					this.localRepository.RemoveFavoriteList(favoriteListInterface.Name);
				}
				else
				{
					hashSet.Remove(favoriteListInterface.Name);
				}
			}
			foreach (string item3 in hashSet)
			{
				text = item3;
				this.localRepository.AddFavoritesList(text);
			}
		}

		private FavoriteStationsRepositoryInterface localRepository;

		private ITormeraLogin audialsLogin;

		private double lastSyncTimeStamp;

		private AudialsCloudComunicator cloud;

		private bool justLoggedOut;
	}
}
