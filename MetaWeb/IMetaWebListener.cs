/*
 * Callbacks about new download items and about streams. Each stream is named by an integer id
 * through its creation, start, progress, finish, stop and destruction. A final callback asks about
 * opening a browser for a URL.
 */
using System;

namespace MetaWeb
{
    public interface IMetaWebListener
    {
        void OnNewDownloadItem(MetaWebItemInfo info, TormeraItems.ManagedTormeraItemState state);
        void OnStreamCreated(int id, string desc, bool isRecordable, IntPtr videoHWnd, IntPtr appHWnd, ulong downloadTotalSize);
        void OnStreamDestroyed(int id);
        void OnStreamStarted(int id);
        void OnStreamProgress(int id, ulong progress);
        void OnStreamFinished(int id, long duration, bool isCached);
        void OnStreamStopped(int id, bool failed);
        void AskUserToOpenBrowser(string url);
    }
}
