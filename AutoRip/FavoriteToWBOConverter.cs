/*
 * Maps favorite stations to WeaveBasicObject records and back, one item or a whole list at a time.
 * Id, modified time and sort index travel as record fields. The rest of the station data is
 * serialized by fastJSON into the payload string through PayloadFavorite. The list overloads apply
 * the single-item conversion in order, so the output keeps the input order and an empty list gives
 * an empty list.
 */
using AudialsComponents;
using AudialsComponents.Favorites;
using System;
using System.Collections.Generic;
using System.Text;
using fastJSON;

namespace AutoRip {    
    public class FavoriteToWBOConverter {
        
        public FavoriteToWBOConverter() {
        }

        public WeaveBasicObject Convert(FavoriteStationInterface favorite) {
            WeaveBasicObject wbo = new WeaveBasicObject();
            wbo.id = favorite.Id;
            wbo.modified = favorite.Modified;
            wbo.sortindex = favorite.sortIndex;
            // Only the payload goes through JSON, and ConvertBack must read it back as the same
            // PayloadFavorite shape.
            wbo.payload = JSON.Instance.ToJSON(new PayloadFavorite(favorite), false);
            return wbo;
        }

        public List<WeaveBasicObject> Convert(List<FavoriteStationInterface> favorites) {
            List<WeaveBasicObject> wbos = new List<WeaveBasicObject>();
            foreach (FavoriteStationInterface favorite in favorites) {
                wbos.Add(this.Convert(favorite));
            }
            return wbos;
        }

        public FavoriteStationInterface ConvertBack(WeaveBasicObject wbo) {
            PayloadFavorite payload = JSON.Instance.ToObject<PayloadFavorite>(wbo.payload);
            // Station id, uber id and favourite list come from the payload, while id and sort
            // index come from the record itself.
            FavoriteStation fav = new FavoriteStation(wbo.id, payload.StationId, payload.UberId, payload.FavouriteList, wbo.sortindex);
            fav.Modified = wbo.modified;
            fav.sortIndex = wbo.sortindex;
            return fav;
        }

        public List<FavoriteStationInterface> ConvertBack(List<WeaveBasicObject> wbos) {
            List<FavoriteStationInterface> favorites = new List<FavoriteStationInterface>();
            foreach (WeaveBasicObject wbo in wbos) {
                favorites.Add(this.ConvertBack(wbo));
            }
            return favorites;
        }
    }
}
