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
            wbo.payload = JSON.Instance.ToJSON(new PayloadFavorite(favorite), false);
            return wbo;
        }

        public List<WeaveBasicObject> Convert(List<FavoriteStationInterface> favorites) {
            List<WeaveBasicObject> wbos = null;
            FavoriteStationInterface favorite = null;
            wbos = new List<WeaveBasicObject>();
            foreach (FavoriteStationInterface i in favorites) {
                favorite = i;
                wbos.Add(this.Convert(favorite));
            }
            return wbos;
        }

        public FavoriteStationInterface ConvertBack(WeaveBasicObject wbo) {
            FavoriteStation fav = null;
            PayloadFavorite payload = null;
            fav = null;
            payload = JSON.Instance.ToObject<PayloadFavorite>(wbo.payload);
            fav = new FavoriteStation(wbo.id, payload.StationId, payload.UberId, payload.FavouriteList, wbo.sortindex);
            fav.Modified = wbo.modified;
            fav.sortIndex = wbo.sortindex;
            return fav;
        }

        public List<FavoriteStationInterface> ConvertBack(List<WeaveBasicObject> wbos) {
            List<FavoriteStationInterface> favorites = null;
            WeaveBasicObject wbo = null;
            favorites = new List<FavoriteStationInterface>();
            foreach (WeaveBasicObject wbo_loopVariable in wbos) {
                wbo = wbo_loopVariable;
                favorites.Add(this.ConvertBack(wbo));
            }
            return favorites;
        }
    }
}
