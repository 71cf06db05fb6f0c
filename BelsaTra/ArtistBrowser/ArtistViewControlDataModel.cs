/*
 * Empty interface for the artist view data model, declaring no members.
 */
namespace BelsaTra.ArtistBrowser
{
    public interface ArtistViewControlDataModel
    {
    }
}
