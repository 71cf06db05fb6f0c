/*
 * Bindable model for station and artist proposals. Both collections are replaced whole and notify
 * on every assignment, while the artist section flag notifies only on change. The license column
 * flag is read once from Module1 at construction and has no setter.
 */
using ManagedInterfaces;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AutoRip
{
	internal class StationProposalsDataModel : BindableObject, IStationProposalsDataModel
	{
		public StationProposalsDataModel()
		{
			this.isArtistSectionVisible = true;
			this.isLicenseColumnVisible = Module1.IsStationLicenseInfoEnabled();
		}

		/// <summary>
		/// Null until first assigned; the getter does not create a collection.
		/// </summary>
		public virtual ObservableCollection<StationProposal> Stations
		{
			get
			{
				return this.stations;
			}
			set
			{
				this.stations = value;
				base.Notify("Stations");
			}
		}

		public virtual ObservableCollection<string> Artists
		{
			get
			{
				return this.artists;
			}
			set
			{
				this.artists = value;
				base.Notify("Artists");
			}
		}

		public virtual bool IsArtistSectionVisible
		{
			get
			{
				return this.isArtistSectionVisible;
			}
			set
			{
				if (this.isArtistSectionVisible != value)
				{
					this.isArtistSectionVisible = value;
					base.Notify("IsArtistSectionVisible");
				}
			}
		}

		public virtual bool IsLicenseColumnVisible
		{
			get
			{
				bool result = this.isLicenseColumnVisible;
				return result;
			}
		}

		private ObservableCollection<StationProposal> stations;

		private ObservableCollection<string> artists;

		private bool isArtistSectionVisible;

		private bool isLicenseColumnVisible;
	}
}
