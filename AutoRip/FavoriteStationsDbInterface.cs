/*
 * Open and close contract for a favorite-stations store, with IsOpen reporting its state.
 */
namespace AutoRip
{
    public interface FavoriteStationsDbInterface
    {
        void Open();
        void Close();
        bool IsOpen();
    }
}
