/*
 * Internal class that declares no members and no comparison behaviour.
 */
namespace BelsaTra.ArtistBrowser
{
    internal class FuzzyStringComparer
    {
    }
}
