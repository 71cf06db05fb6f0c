/*
 * Named favourites list whose Equals and GetHashCode both depend only on Name, so it behaves as a
 * key in sets and dictionaries; a new list starts selectable.
 */
using ManagedInterfaces;

namespace AudialsComponents.Favorites
{
    // A favourites list; two are the same when their name is.
    public class FavoriteList : FavoriteListInterface
    {
        public FavoriteList(string name)
        {
            Name = name;
            IsSelectable = true;
        }

        public string Name { get; private set; }
        public int FavoritesCount { get; set; }
        public bool IsSelectable { get; set; }

        public override bool Equals(object obj)
        {
            FavoriteListInterface other = obj as FavoriteListInterface;
            // Any FavoriteListInterface implementation can match, and the name comparison is
            // ordinal and case-sensitive.
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
