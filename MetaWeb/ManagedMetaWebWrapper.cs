/*
 * Keeps the in-memory registry of caught MetaWeb items and passes item and stream events on to
 * registered listeners. Items are held in two structures under one lock, the tormeraItems monitor.
 * One is a dictionary keyed by MetaWeb id for lookup. The other is a list kept newest first,
 * because OnNewMetaWebItem inserts at the front. Listeners sit in their own list under their own
 * monitor, and each event method forwards to every listener in registration order. The first
 * listener that asks for the item list triggers a single load of the items saved in
 * cachedItemsFilePath, which are added after any live items already held.
 */
using System;
using System.Collections.Generic;

namespace MetaWeb
{
    //////////////////////////////////////////////////
    // Class ManagedMetaWebWrapper
    // Contains all MetaWeb items
    //////////////////////////////////////////////////

    internal partial class ManagedMetaWebWrapper : IManagedMetaWebWrapper
    {
        public PostProcessing.IPostProcessing postProcessingQueue;

        public Capture.ICaptureFeaturesStates featureStates;

        /// <summary>
        /// Path read by LoadCatchedObjects; when it is null, empty or not on disk, no cached items
        /// are loaded.
        /// </summary>
        public String cachedItemsFilePath;

        public unsafe IIdGenerator* iidGenerator;
        /// <summary>
        /// Guarded by its own monitor, which every broadcast method holds for its whole loop, so a
        /// registration from another thread waits until the current broadcast ends.
        /// </summary>
        List<IMetaWebListener> listeners;
        /// <summary>
        /// Lookup by MetaWeb id. The same item objects also sit in allItemsOrderedByCreationTime,
        /// and both collections are changed together while this dictionary's monitor is held.
        /// </summary>
        Dictionary<int, MetaWebTormeraItem> tormeraItems;
        /// <summary>
        /// Live items are newest first because OnNewMetaWebItem inserts at index 0, and
        /// LoadCatchedObjects appends cached items at the end. This list is guarded by the
        /// tormeraItems monitor, not its own.
        /// </summary>
        List<MetaWebTormeraItem> allItemsOrderedByCreationTime;
        /// <summary>
        /// Set true after the first listener asks for the item list, so later requests through
        /// AddMetaWebListener skip reading the cache file.
        /// </summary>
        bool keepHistory;

        //////////////////////////////////////////////////
        // Constructor
        //////////////////////////////////////////////////

        public ManagedMetaWebWrapper()
        {
            featureStates = null;
            listeners = new List<IMetaWebListener>();
            tormeraItems = new Dictionary<int, MetaWebTormeraItem>();
            allItemsOrderedByCreationTime = new List<MetaWebTormeraItem>();
            keepHistory = false;
        }

        //////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////

        public virtual void SetCaptureFeaturesStates(Capture.ICaptureFeaturesStates fs)
        {
            featureStates = fs;
        }

        /// <summary>
        /// The listener is registered before the items are copied. An item that arrives in between
        /// can therefore reach the listener both through OnNewDownloadItem and in the returned
        /// list. With retrieveItemsList false, the returned list is empty.
        /// </summary>
        public virtual System.Collections.Generic.List<IMetaWebTormeraItem> AddMetaWebListener(IMetaWebListener listener, bool retrieveItemsList)
        {
            List<IMetaWebTormeraItem> res = new List<IMetaWebTormeraItem>();

            System.Threading.Monitor.Enter(listeners);
            listeners.Add(listener);
            System.Threading.Monitor.Exit(listeners);

            if (retrieveItemsList)
            {
                if (keepHistory == false)
                {
                    // Loads before the copy so that cached items from an earlier run appear in the
                    // first listener's list.
                    LoadCatchedObjects();
                    keepHistory = true;
                }
                
                // Copied under the items lock; the returned list belongs to the caller, but the
                // items in it are the registry's own objects.
                System.Threading.Monitor.Enter(tormeraItems);
                foreach (MetaWebTormeraItem item in allItemsOrderedByCreationTime)
                {
                    res.Add(item);
                }
                System.Threading.Monitor.Exit(tormeraItems);
            }
            return res;
        }

        public virtual void RemoveMetaWebListener(IMetaWebListener listener)
        {
            System.Threading.Monitor.Enter(listeners);
            listeners.Remove(listener);
            System.Threading.Monitor.Exit(listeners);
        }

        public virtual ItemsStatesInfo GetAudioItemsStatesInfo()
        {
            TormeraItems.ManagedTormeraItemState itemState = null;
            ItemsStatesInfo stateInfo = new ItemsStatesInfo();

            System.Threading.Monitor.Enter(tormeraItems);
            stateInfo.caughtItems = 0;
            // Counts only audio items (IsVideo false). Each one adds 1 to caughtItems.
            // TOBEPROCESSED adds to newItems. The five states listed below add to neither count,
            // and any other state adds to processingItems. Example: audio items in TOBEPROCESSED,
            // DONE and some other state give new 1, processing 1, caught 3.
            foreach (MetaWebTormeraItem item in tormeraItems.Values)
            {
                // Take in account only audio songs
                if (item.MetaWebInfo.IsVideo == false)
                {
                    itemState = item.tormeraItem;

                    if (itemState.ProcessingState == TormeraItems.ProcessingStateType.TOBEPROCESSED_PROCESSINGTYPE)
                    {
                        // Item has not been processed then its new
                        stateInfo.newItems++;
                    }
                    else if ((itemState.ProcessingState != TormeraItems.ProcessingStateType.OPENED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.NORM_GAIN_CANCELLED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.UNKNOWN_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.SILENCE_CANCELLED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.DONE_PROCESSINGTYPE))
                    {
                        // Item is not already processed or we don't have any data about it currently, then consider it still processing
                        stateInfo.processingItems++;
                    }
                    stateInfo.caughtItems++;
                }
            }
            System.Threading.Monitor.Exit(tormeraItems);

            return stateInfo;
        }

        /// <summary>
        /// Same counting as GetAudioItemsStatesInfo, but only for items whose IsVideo is true.
        /// </summary>
        public virtual ItemsStatesInfo GetVideoItemsStatesInfo()
        {
            TormeraItems.ManagedTormeraItemState itemState = null;
            ItemsStatesInfo stateInfo = new ItemsStatesInfo();

            System.Threading.Monitor.Enter(tormeraItems);
            stateInfo.caughtItems = 0;
            foreach (MetaWebTormeraItem item in tormeraItems.Values)
            {
                // Take in account only video songs
                if (item.MetaWebInfo.IsVideo == true)
                {
                    itemState = item.tormeraItem;

                    if (itemState.ProcessingState == TormeraItems.ProcessingStateType.TOBEPROCESSED_PROCESSINGTYPE)
                    {
                        // Item has not been processed then its new
                        stateInfo.newItems++;
                    }
                    else if ((itemState.ProcessingState != TormeraItems.ProcessingStateType.OPENED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.NORM_GAIN_CANCELLED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.UNKNOWN_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.SILENCE_CANCELLED_PROCESSINGTYPE) &&
                        (itemState.ProcessingState != TormeraItems.ProcessingStateType.DONE_PROCESSINGTYPE))
                    {
                        // Item is not already processed or we don't have any data about it currently, then consider it still processing
                        stateInfo.processingItems++;
                    }
                    stateInfo.caughtItems++;
                }
            }
            System.Threading.Monitor.Exit(tormeraItems);

            return stateInfo;
        }

        // the items caught in an earlier run: one line an item in cachedItemsFilePath, as flat JSON
        private void LoadCatchedObjects()
        {
            // A missing path or missing file means there is nothing to load; the method simply
            // returns.
            if (string.IsNullOrEmpty(cachedItemsFilePath) || !System.IO.File.Exists(cachedItemsFilePath))
                return;
            foreach (string line in System.IO.File.ReadAllLines(cachedItemsFilePath))
            {
                if (line.Trim().Length == 0)
                    continue;
                // Each line is one flat JSON object with the fields id, category, isVideo,
                // fileName and state. A non-numeric id, a name not in its enum, or an isVideo that
                // is not a boolean makes the matching Parse throw. That ends the load, and items
                // from earlier lines stay added.
                SyvoNix.JSONMapping_FromString fields = new SyvoNix.JSONMapping_FromString(line);
                int id = int.Parse(fields.getFieldValue("id"));
                // If the id is already registered, from a live capture or an earlier line, the
                // existing item is kept and this line is skipped.
                if (GetMetaWebItem(id) != null)
                    continue;
                MetaWebTormeraItem item = new MetaWebTormeraItem(id);
                item.Category = (MetaWebCategory)Enum.Parse(typeof(MetaWebCategory), fields.getFieldValue("category"));
                item.info.IsVideo = bool.Parse(fields.getFieldValue("isVideo"));
                item.mw_FileInfo.fileName = fields.getFieldValue("fileName");
                item.tormeraItem.ProcessingState = (TormeraItems.ProcessingStateType)Enum.Parse(typeof(TormeraItems.ProcessingStateType), fields.getFieldValue("state"));
                System.Threading.Monitor.Enter(tormeraItems);
                tormeraItems[id] = item;
                // Appended, so cached items sort after any live items already held.
                allItemsOrderedByCreationTime.Add(item);
                System.Threading.Monitor.Exit(tormeraItems);
            }
        }

        private unsafe bool Opt_GetHideVideoLinks()
        {
            // Reads Options/HideVideoLinks with "0" as the default when the key is missing; any
            // nonzero integer means hide.
            return RSConfig.Instance()->GetSection("Options")->GetKey("HideVideoLinks", "0")->GetInt() != 0;
        }

        public virtual unsafe bool GetHideVideoLinks()
        {
            return Opt_GetHideVideoLinks();
        }

        ////////////////////////////////////////////////////////////////////////////////////
        // External interaction
        ////////////////////////////////////////////////////////////////////////////////////

        public void OnNewMetaWebItem(MetaWebTormeraItem item)
        {
            // Add item to list
            System.Threading.Monitor.Enter(tormeraItems);
            // The indexer replaces an existing entry with the same id, but the list insert does
            // not check for one. A repeated id therefore leaves the old object in the list next to
            // the new one.
            tormeraItems[item.info.MetaWebId] = item;
            allItemsOrderedByCreationTime.Insert(0, item);
            System.Threading.Monitor.Exit(tormeraItems);

             // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            // Callbacks run while the listeners lock is held. A listener that adds or removes a
            // listener from inside a callback changes the list during this foreach, and the
            // enumeration throws.
            foreach (IMetaWebListener l in listeners)
            {
                l.OnNewDownloadItem(item.info, item.tormeraItem);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        public void OnStreamCreated(int id, string desc, bool isRecordable, IntPtr videoHWnd, IntPtr appHWnd, ulong downloadTotalSize)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            // Stream events pass only the id through and are not checked against the item
            // registry, so listeners get them even for ids this class does not hold.
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamCreated(id, desc, isRecordable, videoHWnd, appHWnd, downloadTotalSize);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        public void OnStreamDestroyed(int id)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamDestroyed(id);
            }
            System.Threading.Monitor.Exit(listeners);
            
        }

        public void OnStreamStarted(int id)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamStarted(id);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        public  void OnStreamProgress(int id, ulong progress)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamProgress(id, progress);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        public void OnStreamFinished(int id, long duration, bool isCached)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamFinished(id, duration, isCached);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        public void OnStreamStopped(int id, bool failed)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            foreach (IMetaWebListener l in listeners)
            {
                l.OnStreamStopped(id, failed);
            }
            System.Threading.Monitor.Exit(listeners);
        }

        /// <summary>
        /// Hands back the live list itself, not a copy, and installs a fresh empty one. The caller
        /// owns the returned list, and later additions do not show up in it.
        /// </summary>
        public  List<MetaWebTormeraItem> RemoveAllItems()
        {
            List<MetaWebTormeraItem> res = null;
            System.Threading.Monitor.Enter(tormeraItems);
            res = allItemsOrderedByCreationTime;
            allItemsOrderedByCreationTime = new List<MetaWebTormeraItem>();
            tormeraItems.Clear();
            System.Threading.Monitor.Exit(tormeraItems);
            return res;
        }

        /// <summary>
        /// Returns null when the id is not registered; LoadCatchedObjects relies on this to skip
        /// duplicates.
        /// </summary>
        public MetaWebTormeraItem GetMetaWebItem(int id)
        {
            MetaWebTormeraItem mwItem = null;
            System.Threading.Monitor.Enter(tormeraItems);
            if (tormeraItems.ContainsKey(id))
            {
                mwItem = tormeraItems[id];
            }
            System.Threading.Monitor.Exit(tormeraItems);
            return mwItem;
        }

        /// <summary>
        /// Shallow copy taken under the lock, newest live items first. Changing the returned list
        /// does not change the registry.
        /// </summary>
        public List<MetaWebTormeraItem> GetAllItems()
        {
            List<MetaWebTormeraItem> res = new List<MetaWebTormeraItem>();

            System.Threading.Monitor.Enter(tormeraItems);
            
            foreach (MetaWebTormeraItem item in allItemsOrderedByCreationTime)
            {
                res.Add(item);
            }

            System.Threading.Monitor.Exit(tormeraItems);

            return res;
        }

       
        //---------------------------------------------
        // AskUserToOpenBrowser
        //---------------------------------------------

        public void AskUserToOpenBrowser(String url)
        {
            // Propagate to interface
            System.Threading.Monitor.Enter(listeners);
            // Every listener receives the same url; nothing here opens it.
            foreach (IMetaWebListener l in listeners)
            {
                l.AskUserToOpenBrowser(url);
            }
            System.Threading.Monitor.Exit(listeners);
        }
    }
}
