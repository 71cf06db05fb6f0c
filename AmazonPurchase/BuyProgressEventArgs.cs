/*
 * Progress report for a purchase: its stage, any error kind, the item, the bytes downloaded
 * against the total size, the target file path and the track number out of the track count.
 */
using System;

namespace AmazonPurchase
{
    public class BuyProgressEventArgs : EventArgs
    {
        public enum progressType { negotiating, authentication, oneClickBuy, downloadlink, downloadamz, downloadmp3, ended, failed, canceled }

        public enum errorType { none, exceptionItemLookup, noOneClickButton, noInternet, noDownloadURL, exceptionRunAMD }

        public progressType Type;
        public errorType Error;
        public string ASIN;
        public long Downloaded;
        public long DownloadSize;
        public string FullFilePath;
        public int TrackCount;
        public int TrackNumber;
    }
}
