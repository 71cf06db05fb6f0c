/*
 * BandwidthAndStationLimits, its licence side: building the limit lists from the licence, and the
 * checks that ask the licence. Without a licence for unlimited stations only up to two stations
 * may record at once, and the bandwidth type, which lifts the stations limit, is refused.
 */
using System.Collections.Generic;
using ManagedInterfaces;

namespace AutoRip
{
	internal partial class BandwidthAndStationLimits
	{
		private const int NoLimit = 134217727;
		private const int UnlicensedStationsLimit = 2;
		private const int MinRipBitrate = 64;
		private static readonly int[] stationsLimitValues = { 1, 2, 3, 5, 10, 20, NoLimit };
		private static readonly int[] bandwidthLimitValues = { 64, 96, 128, 160, 192, 256, 320, NoLimit };
		private static bool? lastUnlimitedStationsLicense;

		/// <summary>
		/// New limits when the licence differs from the one seen last time, else null. The lists hold
		/// what the licence allows; the selection is the one kept in the AutoRip config.
		/// </summary>
		public static unsafe BandwidthAndStationLimits CreateNewBandwidthAndStationLimits_IfLicenseChanged(global::IAudialsFeatures* pAudialsFeatures)
		{
			bool unlimitedStations = pAudialsFeatures != null && pAudialsFeatures->IsFeatureLicensed((int)EnumAudialsFeatures.RADIO_UNLIMITED_STATIONS_ALLOWED);
			if (lastUnlimitedStationsLicense == unlimitedStations)
			{
				return null;
			}
			lastUnlimitedStationsLicense = unlimitedStations;

			BandwidthAndStationLimits limits = new BandwidthAndStationLimits(pAudialsFeatures);
			limits.limitTypesDisplayList.Add("Number of stations");
			limits.limitTypesDisplayList.Add("Bandwidth");
			foreach (int value in stationsLimitValues)
			{
				if (limits.isStationsLimitValueAllowedByLicense(value, false))
				{
					limits.stationsLimitValuesList.Add(value);
					limits.stationsLimitDisplayList.Add(value == NoLimit ? "Unlimited" : value + " stations");
				}
			}
			foreach (int value in bandwidthLimitValues)
			{
				limits.bandwidthLimitValuesList.Add(value);
				limits.bandwidthLimitDisplayList.Add(value == NoLimit ? "Unlimited" : value + " kbit/s");
			}

			global::CAutoRipConfig* config = global::Module1.GetAutoRipConfig();
			LimitTypesEnum configuredType = (LimitTypesEnum)config->GetInt("LimitType", (int)LimitTypesEnum.Stations);
			limits.currentLimitType = configuredType == LimitTypesEnum.Bandwidth && limits.isLimitTypeAllowedByLicense(LimitTypesEnum.Bandwidth, false) ? LimitTypesEnum.Bandwidth : LimitTypesEnum.Stations;
			limits.stationsLimitIndex = IndexOrLast(limits.stationsLimitValuesList, config->GetInt("StationsLimit", NoLimit));
			limits.bandwidthLimitIndex = IndexOrLast(limits.bandwidthLimitValuesList, config->GetInt("BandwidthLimit", NoLimit));
			// the ripper records under the limits that the model shows
			limits.applyNewLimitsToRipperThreadManager(limits.currentLimitType, limits.getCurrentLimitValue(LimitTypesEnum.Stations), limits.getCurrentLimitValue(LimitTypesEnum.Bandwidth), false);
			return limits;
		}

		private static int IndexOrLast(List<int> values, int value)
		{
			int index = values.IndexOf(value);
			return index >= 0 ? index : values.Count - 1;
		}

		/// <summary>
		/// Before ripping starts: the bandwidth limit must leave room for the lowest bitrate a station sends.
		/// </summary>
		public bool CheckIfMinBitrateIsOkAndDisplayWarning()
		{
			return this.CheckIfStationBitrateIsOk(MinRipBitrate, true);
		}

		protected bool isLimitTypeAllowedByLicense(LimitTypesEnum limitType, bool showLicenseDlg)
		{
			if (limitType != LimitTypesEnum.Bandwidth)
			{
				return limitType == LimitTypesEnum.Stations;
			}
			// the bandwidth type leaves the number of stations unlimited
			return this.isStationsLimitValueAllowedByLicense(NoLimit, showLicenseDlg);
		}

		protected unsafe bool isStationsLimitValueAllowedByLicense(int stationsLimit, bool showLicenseDlg)
		{
			if (stationsLimit <= UnlicensedStationsLimit)
			{
				return true;
			}
			bool allowed = audialsFeatures != null && audialsFeatures->IsFeatureLicensed((int)EnumAudialsFeatures.RADIO_UNLIMITED_STATIONS_ALLOWED);
			if (!allowed && showLicenseDlg)
			{
				BelsaTra.License.BuyNow.BuyNowInterface.RaiseCheckLicense();
			}
			return allowed;
		}

		protected unsafe bool applyNewLimitsToRipperThreadManager(LimitTypesEnum limitType, int stationsLimit, int bandwidthLimit, bool showErrorMessage)
		{
			bool applied = global::CRipperThreadManager.GetInstance()->SetLimits((int)limitType, stationsLimit, bandwidthLimit);
			if (!applied && showErrorMessage)
			{
				global::Module1.AfxMessageBox(1567u, 48u, uint.MaxValue);
			}
			return applied;
		}
	}
}
