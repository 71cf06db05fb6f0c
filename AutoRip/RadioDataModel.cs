/*
 * Holds the bindable state of the radio view. Most setters raise a notification through
 * BindableObject.Notify only when the value actually changes. The limit lists and indexes read
 * through a BandwidthAndStationLimits object, which exists only after
 * UpdateLicenseDependentSettings has produced one. Six getters expose the first three social radio
 * links by position. The favorites collection drives which list is current and whether the
 * favorite button shows.
 */
using ManagedInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AutoRip
{
	internal class RadioDataModel : BindableObject, IRadioDataModel
	{
		/// <summary>
		/// Several members start as null: bsLimits until the first license update, and the selected
		/// servers, social links and genre caption until they are set. The license manager instance
		/// is kept as a features pointer for building the limits later.
		/// </summary>
		public unsafe RadioDataModel()
		{
			this.isNormalView = false;
			this.radioItems = new ObservableCollection<IRadioItem>();
			this.bsLimits = null;
			this.rippingButtonState = EnumRippingButtonState.START_RIPPING;
			this.isRippingButtonEnabled = true;
			this.openRecordingTimerButtonState = EnumOpenRecordingTimerButtonState.CLOSED;
			this.isGenreMenuButtonEnabled = true;
			this.isDeleteFavoritesButtonEnabled = true;
			this.isAddFavoritesButtonEnabled = true;
			this.isSocialRadiosChecked = false;
			this.isSocialRadiosEnabled = false;
			this.isSocialRadiosVisible = false;
			this.selectedServersIDs = null;
			this.searchRadioRipInSearchStations = false;
			this.isManualRipMenuEnabled = false;
			this.isManualRipButtonEnabled = false;
			this.statusCounters = new RadioCountersDataModel();
			this.audialsFeatures = (IAudialsFeatures*)IRSLicenseManager.Instance();
			this.isFavoriteButtonVisible = false;
			this.favorites = new ObservableCollection<FavoriteListInterface>();
			this.currentFavoriteList = null;
		}

		public unsafe void UpdateLicenseDependentSettings()
		{
			BandwidthAndStationLimits bandwidthAndStationLimits = null;
			// When the factory returns null, the current limits and every binding stay as they
			// are.
			bandwidthAndStationLimits = BandwidthAndStationLimits.CreateNewBandwidthAndStationLimits_IfLicenseChanged(this.audialsFeatures);
			if (null != bandwidthAndStationLimits)
			{
				// The index bindings are refreshed only for the first limits object or when
				// CompareIndexes of the new set against the old one returns true. The two display
				// lists are re-notified after every replacement.
				bool flag = null == this.bsLimits || bandwidthAndStationLimits.CompareIndexes(this.bsLimits);
				this.bsLimits = bandwidthAndStationLimits;
				base.Notify("LimitValuesDisplayList");
				base.Notify("LimitTypesDisplayList");
				if (flag)
				{
					base.Notify("LimitTypeIndex");
					base.Notify("LimitValueIndex");
				}
			}
		}

		/// <summary>
		/// Requires that UpdateLicenseDependentSettings has already set bsLimits.
		/// </summary>
		public bool IsMinBandwidthOKForStartRipping()
		{
			return this.bsLimits.CheckIfMinBitrateIsOkAndDisplayWarning();
		}

		/// <summary>
		/// A plain field with no notification, so bound views are not told when the selection is
		/// replaced.
		/// </summary>
		public List<IRadioItem> SelectedServersIDs
		{
			get
			{
				return this.selectedServersIDs;
			}
			set
			{
				this.selectedServersIDs = value;
			}
		}

		public bool SearchRadioRipInSearchStations
		{
			get
			{
				return this.searchRadioRipInSearchStations;
			}
			set
			{
				this.searchRadioRipInSearchStations = value;
			}
		}

		public virtual bool IsNormalView
		{
			get
			{
				return this.isNormalView;
			}
			set
			{
				if (this.isNormalView != value)
				{
					this.isNormalView = value;
					base.Notify("IsNormalView");
				}
			}
		}

		public virtual ObservableCollection<IRadioItem> RadioItems
		{
			get
			{
				return this.radioItems;
			}
		}

		/// <summary>
		/// Each read goes to the current limits object, so the list changes whenever bsLimits is
		/// replaced.
		/// </summary>
		public virtual List<string> LimitTypesDisplayList
		{
			get
			{
				return this.bsLimits.getLimitTypesDisplayList();
			}
		}

		public virtual int LimitTypeIndex
		{
			get
			{
				return this.bsLimits.getCurrentLimitTypeIndex();
			}
			set
			{
				// When setCurrentLimitTypeIndex returns true, the value list and value index are
				// re-notified because they are read from the new type. The type index is notified
				// in every case, even when the call returns false.
				if (this.bsLimits.setCurrentLimitTypeIndex(value))
				{
					base.Notify("LimitValuesDisplayList");
					base.Notify("LimitValueIndex");
				}
				base.Notify("LimitTypeIndex");
			}
		}

		public virtual List<string> LimitValuesDisplayList
		{
			get
			{
				return this.bsLimits.getValuesDisplayList();
			}
		}

		public virtual int LimitValueIndex
		{
			get
			{
				return this.bsLimits.getCurrentLimitValueIndex();
			}
			set
			{
				// The value is passed on without a change check, and a notification is always
				// raised.
				this.bsLimits.setCurrentLimitValueIndex(value);
				base.Notify("LimitValueIndex");
			}
		}

		public virtual EnumRippingButtonState RippingButtonState
		{
			get
			{
				return this.rippingButtonState;
			}
			set
			{
				if (this.rippingButtonState != value)
				{
					this.rippingButtonState = value;
					base.Notify("RippingButtonState");
				}
			}
		}

		public virtual bool IsRippingButtonEnabled
		{
			get
			{
				return this.isRippingButtonEnabled;
			}
			set
			{
				if (this.isRippingButtonEnabled != value)
				{
					this.isRippingButtonEnabled = value;
					base.Notify("IsRippingButtonEnabled");
				}
			}
		}

		/// <summary>
		/// Write-only; the stored state reaches the view only through the notification.
		/// </summary>
		public virtual EnumOpenRecordingTimerButtonState OpenRecordingTimerButtonState
		{
			set
			{
				if (this.openRecordingTimerButtonState != value)
				{
					this.openRecordingTimerButtonState = value;
					base.Notify("OpenRecordingTimerButtonState");
				}
			}
		}

		public virtual string GenreMenuButtonCaption
		{
			get
			{
				return this.genreMenuButtonCaption;
			}
			set
			{
				// string.Compare treats null as less than any string, so moving between null and a
				// caption counts as a change, while equal captions notify nothing.
				if (0 != string.Compare(this.genreMenuButtonCaption, value))
				{
					this.genreMenuButtonCaption = value;
					base.Notify("GenreMenuButtonCaption");
				}
			}
		}

		public virtual bool IsGenreMenuButtonEnabled
		{
			get
			{
				return this.isGenreMenuButtonEnabled;
			}
			set
			{
				if (this.isGenreMenuButtonEnabled != value)
				{
					this.isGenreMenuButtonEnabled = value;
					base.Notify("IsGenreMenuButtonEnabled");
				}
			}
		}

		public virtual bool IsAddFavoritesButtonEnabled
		{
			get
			{
				return this.isAddFavoritesButtonEnabled;
			}
			set
			{
				if (this.isAddFavoritesButtonEnabled != value)
				{
					this.isAddFavoritesButtonEnabled = value;
					base.Notify("IsAddFavoritesButtonEnabled");
				}
			}
		}

		public virtual bool IsDeleteFavoritesButtonEnabled
		{
			get
			{
				return this.isDeleteFavoritesButtonEnabled;
			}
			set
			{
				if (this.isDeleteFavoritesButtonEnabled != value)
				{
					this.isDeleteFavoritesButtonEnabled = value;
					base.Notify("IsDeleteFavoritesButtonEnabled");
				}
			}
		}

		public virtual bool IsSocialRadiosVisible
		{
			get
			{
				return this.isSocialRadiosVisible;
			}
			set
			{
				if (this.isSocialRadiosVisible != value)
				{
					this.isSocialRadiosVisible = value;
					base.Notify("IsSocialRadiosVisible");
				}
			}
		}

		public virtual bool IsSocialRadiosEnabled
		{
			get
			{
				return this.isSocialRadiosEnabled;
			}
			set
			{
				if (this.isSocialRadiosEnabled != value)
				{
					this.isSocialRadiosEnabled = value;
					base.Notify("IsSocialRadiosEnabled");
				}
			}
		}

		public virtual bool IsSocialRadiosChecked
		{
			get
			{
				return this.isSocialRadiosChecked;
			}
			set
			{
				if (this.isSocialRadiosChecked != value)
				{
					this.isSocialRadiosChecked = value;
					base.Notify("IsSocialRadiosChecked");
				}
			}
		}

		public virtual List<ISocialRadioLink> SocialRadioLinks
		{
			get
			{
				return this.socialRadioLinks;
			}
			// Every assignment notifies the list and all six name and url properties, because
			// those are computed from it.
			set
			{
				this.socialRadioLinks = value;
				base.Notify("SocialRadioLinks");
				base.Notify("SocialRadioName1");
				base.Notify("SocialRadioName2");
				base.Notify("SocialRadioName3");
				base.Notify("SocialRadioUrl1");
				base.Notify("SocialRadioUrl2");
				base.Notify("SocialRadioUrl3");
			}
		}

		/// <summary>
		/// Names 1 to 3 and urls 1 to 3 read positions 0 to 2 and return an empty string when the
		/// list is null or too short. For example, with two links SocialRadioName3 is empty.
		/// </summary>
		public virtual string SocialRadioName1
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 0)
				{
					result = this.socialRadioLinks[0].Name;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual string SocialRadioName2
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 1)
				{
					result = this.socialRadioLinks[1].Name;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual string SocialRadioName3
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 2)
				{
					result = this.socialRadioLinks[2].Name;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual string SocialRadioUrl1
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 0)
				{
					result = this.socialRadioLinks[0].Url;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual string SocialRadioUrl2
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 1)
				{
					result = this.socialRadioLinks[1].Url;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual string SocialRadioUrl3
		{
			get
			{
				string result;
				if (this.socialRadioLinks != null && this.socialRadioLinks.Count > 2)
				{
					result = this.socialRadioLinks[2].Url;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		public virtual bool IsManualRipButtonEnabled
		{
			get
			{
				return this.isManualRipButtonEnabled;
			}
			set
			{
				if (this.isManualRipButtonEnabled != value)
				{
					this.isManualRipButtonEnabled = value;
					base.Notify("IsManualRipButtonEnabled");
				}
			}
		}

		public virtual EnumManualRipButtonState ManualRipButtonState
		{
			set
			{
				if (this.manualRipButtonState != value)
				{
					this.manualRipButtonState = value;
					base.Notify("ManualRipButtonState");
				}
			}
		}

		public virtual bool IsManualRipMenuEnabled
		{
			get
			{
				return this.isManualRipMenuEnabled;
			}
			set
			{
				if (this.isManualRipMenuEnabled != value)
				{
					this.isManualRipMenuEnabled = value;
					base.Notify("IsManualRipMenuEnabled");
				}
			}
		}

		public virtual IRadioCountersDataModel StatusCounters
		{
			get
			{
				return this.statusCounters;
			}
		}

		public virtual bool IsFavoriteButtonVisible
		{
			get
			{
				return this.isFavoriteButtonVisible;
			}
			set
			{
				if (this.isFavoriteButtonVisible != value)
				{
					this.isFavoriteButtonVisible = value;
					base.Notify("IsFavoriteButtonVisible");
				}
			}
		}

		public virtual ObservableCollection<FavoriteListInterface> Favorites
		{
			get
			{
				return this.favorites;
			}
		}

		public virtual FavoriteListInterface CurrentFavoriteList
		{
			get
			{
				return this.currentFavoriteList;
			}
			set
			{
				// The assignment is ignored when the value is null, already current, or the
				// collection is empty. A value not found in the collection selects the first list
				// instead: with lists [A, B], assigning C makes A current.
				if (value != this.currentFavoriteList && value != null && this.favorites.Count > 0)
				{
					int index = this.favorites.IndexOf(value);
					if (-1 != index)
					{
						this.currentFavoriteList = this.favorites[index];
					}
					else
					{
						this.currentFavoriteList = this.favorites[0];
					}
					base.Notify("CurrentFavoriteList");
					// Switching to a list with at least one favorite turns on the normal view; an
					// empty list leaves the view setting unchanged.
					if (this.currentFavoriteList.FavoritesCount > 0)
					{
						this.IsNormalView = true;
					}
				}
			}
		}

		public virtual List<FavoriteListInterface> GetFavoriteLists(Predicate<FavoriteListInterface> filter)
		{
			// Returns a new list with the matches in collection order, and the collection itself
			// is not changed.
			List<FavoriteListInterface> list = new List<FavoriteListInterface>();
			foreach (FavoriteListInterface favoriteListInterface in this.Favorites)
			{
				if (filter(favoriteListInterface))
				{
					list.Add(favoriteListInterface);
				}
			}
			return list;
		}

		private void UpdateFavouriteButtonVisibility()
		{
			// The button shows when any selectable list has more than three favorites or there are
			// at least two selectable lists. For example, selectable lists of 2 and 1 favorites
			// show it, while a single selectable list of 3 does not.
			bool visible = false;
			int selectableLists = 0;
			foreach (FavoriteListInterface favoriteListInterface in this.Favorites)
			{
				if (favoriteListInterface.IsSelectable)
				{
					selectableLists++;
					if (favoriteListInterface.FavoritesCount > 3)
					{
						visible = true;
						break;
					}
				}
				if (selectableLists > 1)
				{
					visible = true;
					break;
				}
			}
			this.IsFavoriteButtonVisible = visible;
		}

		private bool isNormalView;

		private ObservableCollection<IRadioItem> radioItems;

		private BandwidthAndStationLimits bsLimits;

		private EnumRippingButtonState rippingButtonState;

		private bool isRippingButtonEnabled;

		private EnumOpenRecordingTimerButtonState openRecordingTimerButtonState;

		private string genreMenuButtonCaption;

		private bool isGenreMenuButtonEnabled;

		private bool isAddFavoritesButtonEnabled;

		private bool isDeleteFavoritesButtonEnabled;

		private bool isSocialRadiosVisible;

		private bool isSocialRadiosEnabled;

		private bool isSocialRadiosChecked;

		private List<ISocialRadioLink> socialRadioLinks;

		private List<IRadioItem> selectedServersIDs;

		private bool searchRadioRipInSearchStations;

		private bool isManualRipButtonEnabled;

		private EnumManualRipButtonState manualRipButtonState;

		private bool isManualRipMenuEnabled;

		private RadioCountersDataModel statusCounters;

		private unsafe IAudialsFeatures* audialsFeatures;

		private bool isFavoriteButtonVisible;

		private ObservableCollection<FavoriteListInterface> favorites;

		private FavoriteListInterface currentFavoriteList;
	}
}
