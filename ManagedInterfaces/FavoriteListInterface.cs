/*
 * Read-only view of a favourites list: its name, entry count and selectability.
 */
namespace ManagedInterfaces
{
    public interface FavoriteListInterface
    {
        string Name { get; }
        int FavoritesCount { get; }
        bool IsSelectable { get; }
    }
}
