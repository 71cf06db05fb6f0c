/*
 * Flattens a favorite station into its list name and ids. A favorite marked for deletion carries
 * -1 for both ids instead of its real values.
 */
using AudialsComponents.Favorites;

namespace AutoRip {
    public class PayloadFavorite {
        public string FavouriteList;
        public int StationId;
        public int UberId;

        public PayloadFavorite(FavoriteStationInterface favorite) {
            FavouriteList = favorite.ListName;
            if (favorite.IsMarkedToDelete) {
                StationId = -1;
                UberId = -1;
            }
            else {
                StationId = favorite.StationId;
                UberId = favorite.UberId;
            }
        }

        /// <summary>
        /// Leaves the list name null and both ids at 0.
        /// </summary>
        public PayloadFavorite() {
        }
    }
}
