/*
 * One search hit: whether it is an album, its ASIN, artist, name, price text, two links and track
 * count.
 */
using System;

namespace AmazonPurchase
{
    public class SearchResultEventArgs : EventArgs
    {
        public bool IsAlbum;
        public string ASIN;
        public string Artist;
        public string Name;
        public string Price;
        public string DetailPageURL;
        public string PreviewURL;
        public int NumberOfTracks;
    }
}
