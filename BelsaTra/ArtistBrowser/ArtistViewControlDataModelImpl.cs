/*
 * Empty implementation of the artist view data model, adding no members.
 */
namespace BelsaTra.ArtistBrowser
{
    public class ArtistViewControlDataModelImpl : ArtistViewControlDataModel
    {
    }
}
