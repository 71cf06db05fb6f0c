/*
 * Proposed stations and artists as observable collections, with flags that show the artist section
 * and license column.
 */
using System.Collections.ObjectModel;

namespace AutoRip
{
    public interface IStationProposalsDataModel
    {
        ObservableCollection<StationProposal> Stations { get; set; }
        ObservableCollection<string> Artists { get; set; }
        bool IsArtistSectionVisible { get; set; }
        bool IsLicenseColumnVisible { get; }
    }
}
