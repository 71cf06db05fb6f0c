/*
 * Holds one captured MetaWeb item: its info object, its processing state, file and tag details
 * copied from native capture data, and the window handles and stream flags used while it is
 * hooked. Writes to Category are copied into the info object's type. Disposing deletes files on
 * disk only for PURE_AUDIO items: the main file, the original file, and a .wav file next to the
 * main one. Setting the active or destroyed video stream flag stamps a last-update time, and the
 * post-processing status starts as DOWNLOADING.
 */
using System;

namespace MetaWeb
{
    /// <summary>
    /// Summary description for MetaWebTormeraItem.
    /// </summary>
    internal partial class MetaWebTormeraItem : IMetaWebTormeraItem, IDisposable
    {
        public MetaWebItemInfo info;

        public TormeraItems.ManagedTormeraItemState tormeraItem;

        public int descriptionIndex;

        public MWFileInfo mw_FileInfo;
        /// <summary>
        /// Second path removed by DeleteFiles; it may stay null, which DeleteFile skips.
        /// </summary>
        public String originalFilePath;

        public bool bSharedItemReleased;

        ////////////////////////////////////////////////////////////////////////////////////
        //	Private members
        ////////////////////////////////////////////////////////////////////////////////////

        private IPostProcessingQueue.CJob.eStates stateForPPQ;
        private MetaWebCategory metaWebCategory;

        private string pluginName;
        private long totalCompleted;

        private DateTime lastUpdateTime;

        private bool isProtectedFile;
        private bool finalizeIt;

        //// PRIVATE  members ///////////////
        private uint processId;
        private String processName;

        /// <summary>
        /// Starts at 0; the mapper compares it between items in GetAgeDifference.
        /// </summary>
        private double creationTime;

        private unsafe HWND__* videoWindowHandle;
        private unsafe HWND__* applicationWindowHandle;

        private bool videoHookingStreamActive;
        private bool videoHookingStreamRecorded;
        private bool videoHookingStreamDestroyed;
        private bool alreadyTriedToExport;

        //////////////////////////////////////////////////////////////////////////////////
        // Constructor
        //////////////////////////////////////////////////////////////////////////////////

        public unsafe MetaWebTormeraItem(int id)
        {
            info = new MetaWebItemInfo(id);
            tormeraItem = new TormeraItems.ManagedTormeraItemState();
            metaWebCategory = MetaWebCategory.UNDEFINED;
            mw_FileInfo = new MWFileInfo();
            totalCompleted = 0;
            lastUpdateTime = DateTime.Now;
            isProtectedFile = false;
            finalizeIt = false;
            descriptionIndex = -1;
            processId = 0;
            creationTime = 0;
            videoWindowHandle = (HWND__*)0;
            applicationWindowHandle = (HWND__*)0;
            videoHookingStreamActive = false;
            videoHookingStreamRecorded = false;
            videoHookingStreamDestroyed = false;
            bSharedItemReleased = true;
            // Every item starts as DOWNLOADING for the post-processing queue, before any file data
            // arrives.
            SetDownloadingStatus(IPostProcessingQueue.CJob.eStates.DOWNLOADING);
            alreadyTriedToExport = false;
        }

        //////////////////////////////////////////////////////////////////////////////////
        // Destructor
        //////////////////////////////////////////////////////////////////////////////////

        private void DisposeManaged()
        {
            // Does the same work as the disposing-false branch, so both branches of Dispose delete
            // the same files.
            ReleaseResources();
        }

        private void ReleaseResources()
        {
            // Only PURE_AUDIO items delete their files; other categories leave them on disk.
            // Category is read at dispose time, so its value then decides what is deleted.
            if (Category == MetaWebCategory.PURE_AUDIO)
            {
                DeleteFiles();
                DeleteBackupWavFile();
            }
        }

        //////////////////////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////////////////////

        public virtual IMetaWebItemInfo MetaWebInfo
        {
            get { return info; }
        }

        public virtual TormeraItems.ManagedTormeraItemState TormeraItem
        {
            get { return tormeraItem; }
        }

        public long TotalCompleted
        {
            get { return totalCompleted; }
            set
            {
                if (totalCompleted != value)
                {
                    totalCompleted = value;
                }
            }
        }

        public string PluginName
        {
            get { return pluginName; }
            set { pluginName = value; }
        }

        public MetaWebCategory Category
        {
            get { return metaWebCategory; }
            set
            {
                // Also pushed into info through SetType; the two match only when the category is
                // changed through this setter.
                metaWebCategory = value;
                info.SetType(value);
            }
        }

        public bool IsProtectedFile
        {
            get { return isProtectedFile; }
            set { isProtectedFile = value; }
        }

        public bool FinalizeIt
        {
            get { return finalizeIt; }
            set { finalizeIt = value; }
        }

        //////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////

        public uint ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        public double CreationTime
        {
            get { return creationTime; }
            set { creationTime = value; }
        }

        public unsafe HWND__* VideoWindowHandle
        {
            get { return videoWindowHandle; }
            set { videoWindowHandle = value; }
        }

        public unsafe HWND__* ApplicationWindowHandle
        {
            get { return applicationWindowHandle; }
            set { applicationWindowHandle = value; }
        }

        public bool VideoHookingStreamActive
        {
            get { return videoHookingStreamActive; }
            set
            {
                // Active and Destroyed refresh lastUpdateTime on every set, even when the value
                // does not change; Recorded does not touch it.
                videoHookingStreamActive = value;
                UpdateVideoStreamActivity();
            }
        }

        public bool VideoHookingStreamRecorded
        {
            get { return videoHookingStreamRecorded; }
            set { videoHookingStreamRecorded = value; }
        }

        public bool VideoHookingStreamDestroyed
        {
            get { return videoHookingStreamDestroyed; }
            set
            {
                videoHookingStreamDestroyed = value;
                UpdateVideoStreamActivity();
            }
        }

        public unsafe void UpdateDownloadData(MetaWebFileInfo* fileInfo)
        {
            // Each string is built from its native character pointer, so fileInfo and the strings
            // it points to must stay valid during this call; nonzero flag bytes become true.
            mw_FileInfo.fileName = new String(fileInfo->aFileName);
            info.DownloadTotalSize = (uint)fileInfo->fileSize;
            info.IsVideo = fileInfo->aIsVideo != 0;
            mw_FileInfo.isTagged = fileInfo->aHasTag != 0;
            mw_FileInfo.tag_artist = new string(fileInfo->aTag_Artist);
            mw_FileInfo.tag_title = new string(fileInfo->aTag_Title);
            mw_FileInfo.tag_album = new string(fileInfo->aTag_Album);
            mw_FileInfo.tag_trackNumber = (int)fileInfo->aTag_Track;
            mw_FileInfo.tag_genre = new string(fileInfo->aTag_Genre);
            mw_FileInfo.tag_year = (int)fileInfo->aTag_Year;
        }

        public void SetDownloadingStatus(IPostProcessingQueue.CJob.eStates state)
        {
            stateForPPQ = state;
        }

        private void UpdateVideoStreamActivity()
        {
            lastUpdateTime = DateTime.Now;
        }

        public void DeleteFiles()
        {
            // Deletes the main file, then the original file; a null, empty or missing path is
            // skipped.
            DeleteFile(mw_FileInfo.fileName);
            DeleteFile(originalFilePath);
        }

        public void DeleteBackupWavFile()
        {
            if (!string.IsNullOrEmpty(mw_FileInfo.fileName))
                DeleteFile(System.IO.Path.ChangeExtension(mw_FileInfo.fileName, ".wav"));
        }

        private static void DeleteFile(string path)
        {
            // File.Delete can still throw on access or IO errors, and the exception reaches the
            // code that called Dispose.
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                System.IO.File.Delete(path);
        }

        public IPostProcessingQueue.CJob.eStates GetDownloadingStatus()
        {
            return stateForPPQ;
        }

        ////////////////////////////////////////////////////////////////////////////////////
        //	IDisposable
        ////////////////////////////////////////////////////////////////////////////////////

        protected virtual void Dispose(bool disposing)
        {
            // Both branches end in ReleaseResources, so the flag does not change which files are
            // deleted.
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the GC this object needs no finalization once Dispose has run.
            GC.SuppressFinalize(this);
        }
    }
}
