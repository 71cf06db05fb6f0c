/*
 * Tracks which kind of recording limit is active, stations or bandwidth, and which entry of each
 * value list is selected. Each value list has a parallel display list that shares the same index.
 * A change of type or value is first checked against the licence and then passed to
 * applyNewLimitsToRipperThreadManager. Only if both succeed is the new index stored, written
 * through Module1 and the config limitation flags rewritten. The lists start empty and both
 * indexes start at -1, so until they are filled every limit reads as NoLimit (134217727), which the code
 * treats as no limit.
 */
using System;
using System.Collections.Generic;

namespace AutoRip
{
	internal partial class BandwidthAndStationLimits
	{
		private unsafe global::IAudialsFeatures* audialsFeatures;
		private List<string> limitTypesDisplayList;
		private LimitTypesEnum currentLimitType;
		private List<int> stationsLimitValuesList;
		private List<string> stationsLimitDisplayList;
		private int stationsLimitIndex;
		private List<int> bandwidthLimitValuesList;
		private List<string> bandwidthLimitDisplayList;
		private int bandwidthLimitIndex;

		/// <summary>
		/// Returns true when the limit type or either selected index differs from other, and false
		/// when all three match. Passing a null other throws.
		/// </summary>
		public bool CompareIndexes(BandwidthAndStationLimits other)
		{
			if (this.currentLimitType == other.currentLimitType && this.stationsLimitIndex == other.stationsLimitIndex && this.bandwidthLimitIndex == other.bandwidthLimitIndex)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public List<string> getLimitTypesDisplayList()
		{
			return this.limitTypesDisplayList;
		}

		public int getCurrentLimitTypeIndex()
		{
			// Stations maps to 0 and Bandwidth to 1.
			return (int)this.currentLimitType;
		}

		public unsafe bool setCurrentLimitTypeIndex(int newIndex)
		{
			// There is no range check here; an out-of-range int becomes an unnamed enum value and
			// is handed to the licence check.
			LimitTypesEnum typeToSet = (LimitTypesEnum)newIndex;
			if (!this.isLimitTypeAllowedByLicense(typeToSet, true))
			{
				return false;
			}
			else
			{
				// Both current values go to the ripper manager under the new type. For example,
				// switching to Bandwidth with indexes -1 and 2 passes NoLimit for stations and
				// bandwidthLimitValuesList[2] for bandwidth.
				int cur_stations_limit = this.getCurrentLimitValue(LimitTypesEnum.Stations);
				int cur_bandwidth_limit = this.getCurrentLimitValue(LimitTypesEnum.Bandwidth);
				if (!this.applyNewLimitsToRipperThreadManager(typeToSet, cur_stations_limit, cur_bandwidth_limit, true))
				{
					return false;
				}
				else
				{
					// State and config change only after the manager has accepted the change, so a
					// failure leaves both as they were.
					currentLimitType = typeToSet;
					global::Module1.SetLimitType(global::Module1.GetAutoRipConfig(), (int)typeToSet);
					this.setNewLimitationFlagsInConfig();
				}
			}
			return true;
		}

		public List<string> getValuesDisplayList()
		{
			// Any type other than Stations falls through to the bandwidth lists, which is the same
			// rule getCurrentLimitValue uses.
			return (currentLimitType != LimitTypesEnum.Stations ? bandwidthLimitDisplayList : stationsLimitDisplayList);
		}

		public int getCurrentLimitValueIndex()
		{
			return (currentLimitType != LimitTypesEnum.Stations ? bandwidthLimitIndex : stationsLimitIndex);
		}

		public unsafe bool setCurrentLimitValueIndex(int newIndex)
		{
			if (currentLimitType == LimitTypesEnum.Stations)
			{
				// Out-of-range indexes are rejected before the lookup, so -1 cannot be set through
				// this method.
				if (newIndex < 0 || newIndex >= this.stationsLimitValuesList.Count)
				{
					return false;
				}
				int value = this.stationsLimitValuesList[newIndex];
				// Only the stations branch checks the value against the licence; bandwidth values
				// go straight to the manager.
				if (!this.isStationsLimitValueAllowedByLicense(value, true))
				{
					return false;
				}
				if (!this.applyNewLimitsToRipperThreadManager(currentLimitType, value, this.getCurrentLimitValue(LimitTypesEnum.Bandwidth), true))
				{
					return false;
				}
				stationsLimitIndex = newIndex;
				global::Module1.SetStationsLimit(global::Module1.GetAutoRipConfig(), value);
			}
			else
			{
				if (newIndex < 0 || newIndex >= this.bandwidthLimitValuesList.Count)
				{
					return false;
				}
				int value = this.bandwidthLimitValuesList[newIndex];
				if (!this.applyNewLimitsToRipperThreadManager(currentLimitType, this.getCurrentLimitValue(LimitTypesEnum.Stations), value, true))
				{
					return false;
				}
				bandwidthLimitIndex = newIndex;
				global::Module1.SetBandwidthLimit(global::Module1.GetAutoRipConfig(), value);
			}
			// Runs in both branches so the config flags follow the new value. For example,
			// choosing an entry that holds NoLimit clears the active type's flag.
			this.setNewLimitationFlagsInConfig();
			return true;
		}

		public bool CheckIfStationBitrateIsOk(int stationBitrate, bool showErrorMessage)
		{
			if (this.isBitrateAllowed(stationBitrate))
			{
				return true;
			}
			if (showErrorMessage)
			{
				global::Module1.AfxMessageBox(1567u, 48u, uint.MaxValue);
			}
			return false;
		}

		protected unsafe BandwidthAndStationLimits(global::IAudialsFeatures* pAudialsFeatures)
		{
			audialsFeatures = pAudialsFeatures;
			limitTypesDisplayList = new List<string>();
			currentLimitType = LimitTypesEnum.Stations;
			stationsLimitValuesList = new List<int>();
			stationsLimitDisplayList = new List<string>();
			bandwidthLimitValuesList = new List<int>();
			bandwidthLimitDisplayList = new List<string>();
			// -1 means nothing is selected, and getCurrentLimitValue then returns NoLimit.
			bandwidthLimitIndex = -1;
			stationsLimitIndex = -1;
		}

		protected bool isBitrateAllowed(int bitrate)
		{
			int limitValue;
			// Only the bandwidth type can reject a bitrate. With a limit of 128, a bitrate of 192
			// fails and 128 passes; with no valid selection, every bitrate passes.
			return currentLimitType != LimitTypesEnum.Bandwidth || ((limitValue = this.getCurrentLimitValue(LimitTypesEnum.Bandwidth)) == NoLimit || bitrate <= limitValue);
		}

		protected unsafe void setNewLimitationFlagsInConfig()
		{
			global::CAutoRipConfig* c = global::Module1.GetAutoRipConfig();
			// Each flag is set only for the active type, and only when its value is a real limit;
			// the other type's flag is cleared. SetStationsLimited takes a bool, while SetBandwidthLimited takes 1 or 0.
			global::Module1.SetStationsLimited(c, currentLimitType == LimitTypesEnum.Stations && this.isLimitTypeSettingLimited(LimitTypesEnum.Stations));
			global::Module1.SetBandwidthLimited(c, (currentLimitType == LimitTypesEnum.Bandwidth && this.isLimitTypeSettingLimited(LimitTypesEnum.Bandwidth)) ? 1 : 0);
		}

		protected bool isLimitTypeSettingLimited(LimitTypesEnum limitType)
		{
			int limitValue = this.getCurrentLimitValue(limitType);
			return NoLimit != limitValue;
		}

		protected int getCurrentLimitValue(LimitTypesEnum limitType)
		{
			List<int> list = (limitType != LimitTypesEnum.Stations ? bandwidthLimitValuesList : stationsLimitValuesList);
			int index = (limitType != LimitTypesEnum.Stations ? bandwidthLimitIndex : stationsLimitIndex);
			if (index >= 0 && index < list.Count)
			{
				return list[index];
			}
			// Returned for a -1 or out-of-range index; callers treat this exact value as no limit.
			return NoLimit;
		}

		protected enum LimitTypesEnum
		{
			Stations = 0,
			Bandwidth = 1,
		}
	}
}
