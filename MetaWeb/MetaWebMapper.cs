using ZenraZo;
using ManagedInterfaces;
using MetaWeb;
using System;
using System.Collections.Generic;
using System.Threading;

namespace MetaWeb
{
    unsafe partial class MetaWebMapper : IDisposable
    {
        private enum DropReason
        {
            NotMatchingDomain = 0,
            MappingLoser = 1,
            AlreadyDestroyed
        }

        private enum ForwardReason
        {
            All = 0,
            NonMappable = 1,
            TooOld = 2,
            Mapped = 3
        }

        private readonly List<MetaWebMapperItem> m_recordableItemList;
        private readonly List<MetaWebMapperItem> m_downloadableItemList;
        private CMetaWebMapperThread* m_pMetaWebMapperThread;
        private IMetaWebMapperListener* m_pMetaWebMapperListener;

        public MetaWebMapper(IMetaWebMapperListener* pMetaWebMapperListener)
        {
            m_recordableItemList = new List<MetaWebMapperItem>();
            m_downloadableItemList = new List<MetaWebMapperItem>();
            m_pMetaWebMapperListener = pMetaWebMapperListener;
            m_pMetaWebMapperThread = CMetaWebMapperThread.Create(() => DoMapping(MappingWindow.Now()));
        }

        ~MetaWebMapper()
        {
            Dispose(false);
        }

        // the periodic work of the mapper thread
        public void DoMapping(double currTime)
        {
            ForwardNonMappableItems();
            ForwardMappedItems(currTime);
            ForwardTooOldToMapItems(currTime);
        }

        private bool FindMapping(MetaWebMapperItem recordableItem, ref MetaWebMapperItem downloadableItem, double currTime)
        {
            downloadableItem = null;
            if (!recordableItem.IsReadyToMap(currTime))
                return false;
            Monitor.Enter(m_downloadableItemList);
            foreach (MetaWebMapperItem candidate in m_downloadableItemList)
            {
                if (candidate.IsReadyToMap(currTime) && candidate.IsCompatibleWith(recordableItem)
                    && (downloadableItem == null || candidate.GetAgeDifference(recordableItem) < downloadableItem.GetAgeDifference(recordableItem)))
                {
                    downloadableItem = candidate;
                }
            }
            Monitor.Exit(m_downloadableItemList);
            return downloadableItem != null;
        }

        private void ForwardItem(MetaWebMapperItem item, ForwardReason reason)
        {
            item.IsMapped = (reason == ForwardReason.Mapped);
            BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.DEBUG, "MetaWebMapper forwards " + item.GetDesc() + " (" + reason + ")");
            m_pMetaWebMapperListener->OnItemForwarded(item.GetId());
        }

        private void DropItem(MetaWebMapperItem item, DropReason reason)
        {
            BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.DEBUG, "MetaWebMapper drops " + item.GetDesc() + " (" + reason + ")");
            m_pMetaWebMapperListener->OnItemDropped(item.GetId());
            item.GetMetaWebItem().Dispose();
        }

        private void ReleaseUnmanaged()
        {
            if (m_pMetaWebMapperThread != null)
            {
                CMetaWebMapperThread.Destroy(m_pMetaWebMapperThread);
                m_pMetaWebMapperThread = null;
            }
        }

        private void OnDispose()
        {
            ReleaseUnmanaged();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                ReleaseUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            CMetaWebMapperThread.Start(m_pMetaWebMapperThread);
        }

        public void Stop()
        {
            CMetaWebMapperThread.Stop(m_pMetaWebMapperThread);
        }

        public void AddDownloadableItem(MetaWebTormeraItem metaWebItem)
        {
            MetaWebMapperItem item = new MetaWebMapperItem(metaWebItem, false);
            CList<MetaWebMapperItem>.PushBack(m_downloadableItemList, item);
        }

        public void AddRecordableItem(MetaWebTormeraItem metaWebItem, bool isFollowUp)
        {
            MetaWebMapperItem item = new MetaWebMapperItem(metaWebItem, isFollowUp);
            CList<MetaWebMapperItem>.PushBack(m_recordableItemList, item);
        }

        public bool RemoveDownloadableItem(uint id, bool isAborted, bool manualDownloadRequired, InvalidFolderInfo* rrpartsFilePath)
        {
            return CList<MetaWebMapperItem>.RemoveItem(m_downloadableItemList, id, isAborted, manualDownloadRequired, rrpartsFilePath);
        }

        public bool RemoveRecordableItem(uint id)
        {
            return CList<MetaWebMapperItem>.RemoveItem(m_recordableItemList, id);
        }

        public bool UpdateDownloadableItemProgress(uint id, uint bytesDownloaded)
        {
            return CList<MetaWebMapperItem>.UpdateDownloadProgress(m_downloadableItemList, id, bytesDownloaded);
        }

        public bool UpdateRecordableItemStreamActivity(uint id, bool isActive)
        {
            return CList<MetaWebMapperItem>.UpdateStreamActivity(m_recordableItemList, id, isActive);
        }

        private void ForwardAllItems(List<MetaWebMapperItem> itemList)
        {
            Monitor.Enter(itemList);
            foreach (MetaWebMapperItem item in itemList)
            {
                ForwardItem(item, ForwardReason.All);
            }
            itemList.Clear();
            Monitor.Exit(itemList);
        }

        private void ForwardAllItems()
        {
            ForwardAllItems(m_recordableItemList);
            ForwardAllItems(m_downloadableItemList);
        }

        private void ForwardNonMappableItems(List<MetaWebMapperItem> itemList)
        {
            Monitor.Enter(itemList);
            List<MetaWebMapperItem> removables = new List<MetaWebMapperItem>();
            foreach (MetaWebMapperItem item in itemList)
            {
                if (item.IsNonMappable())
                {
                    ForwardItem(item, ForwardReason.NonMappable);
                    removables.Add(item);
                }
            }
            CList<MetaWebMapperItem>.RemoveItemList(itemList, removables);
            Monitor.Exit(itemList);
        }

        private void ForwardNonMappableItems()
        {
            ForwardNonMappableItems(m_recordableItemList);
            ForwardNonMappableItems(m_downloadableItemList);
        }

        private void ForwardTooOldToMapItems(List<MetaWebMapperItem> itemList, double currTime)
        {
            Monitor.Enter(itemList);
            List<MetaWebMapperItem> tooOldItems = new List<MetaWebMapperItem>();
            List<MetaWebMapperItem> dropItemsWithNoPrimaryMatchForDomain = new List<MetaWebMapperItem>();
            List<MetaWebMapperItem> dropItemsWithPrimaryMatchForDomain = new List<MetaWebMapperItem>();
            foreach (MetaWebMapperItem item in itemList)
            {
                if (item.IsTooOldToMap(currTime))
                {
                    if (IsNoPrimaryMatchForDomain(item))
                        dropItemsWithNoPrimaryMatchForDomain.Add(item);
                    else
                        dropItemsWithPrimaryMatchForDomain.Add(item);
                    tooOldItems.Add(item);
                }
            }
            CList<MetaWebMapperItem>.RemoveItemList(itemList, tooOldItems);
            Monitor.Exit(itemList);

            foreach (MetaWebMapperItem item in dropItemsWithPrimaryMatchForDomain)
            {
                // all file writing operations of a MPW-job must not be queued close in time
                Thread.Sleep(1000);
                ForwardItem(item, ForwardReason.TooOld);
            }
            foreach (MetaWebMapperItem item in dropItemsWithNoPrimaryMatchForDomain)
            {
                DropItem(item, DropReason.NotMatchingDomain);
            }
        }

        private void ForwardTooOldToMapItems(double currTime)
        {
            ForwardTooOldToMapItems(m_recordableItemList, currTime);
            ForwardTooOldToMapItems(m_downloadableItemList, currTime);
        }

        private void ForwardMappedItems(double currTime)
        {
            Monitor.Enter(m_recordableItemList);
            List<MetaWebMapperItem> mappedItems = new List<MetaWebMapperItem>();
            List<MetaWebMapperItem> dropItems = new List<MetaWebMapperItem>();
            foreach (MetaWebMapperItem recordableItem in m_recordableItemList)
            {
                MetaWebMapperItem downloadableItem = null;
                if (FindMapping(recordableItem, ref downloadableItem, currTime))
                {
                    ForwardMapping(recordableItem, downloadableItem, dropItems);
                    mappedItems.Add(recordableItem);
                    lock (m_downloadableItemList) m_downloadableItemList.Remove(downloadableItem);
                }
            }
            CList<MetaWebMapperItem>.RemoveItemList(m_recordableItemList, mappedItems);
            Monitor.Exit(m_recordableItemList);

            foreach (MetaWebMapperItem droppedItem in dropItems)
            {
                DropItem(droppedItem, DropReason.MappingLoser);
            }
        }

        private void ForwardMapping(MetaWebMapperItem recordableItem, MetaWebMapperItem downloadableItem, List<MetaWebMapperItem> dropItems)
        {
            if (downloadableItem.IsEncrypted())
            {
                ForwardItem(recordableItem, ForwardReason.Mapped);
                dropItems.Add(downloadableItem);
            }
            else if (downloadableItem.ComesFromUnprotectedDomain())
            {
                downloadableItem.UpdateVideoWindowFrom(recordableItem);
                ForwardItem(downloadableItem, ForwardReason.Mapped);
                dropItems.Add(recordableItem);
            }
            else if (downloadableItem.ComesFromProtectedDomain())
            {
                ForwardItem(recordableItem, ForwardReason.Mapped);
                dropItems.Add(downloadableItem);
            }
            else
            {
                downloadableItem.UpdateVideoWindowFrom(recordableItem);
                ForwardItem(downloadableItem, ForwardReason.Mapped);
                ForwardItem(recordableItem, ForwardReason.Mapped);
            }
        }

        private bool IsNoPrimaryMatchForDomain(MetaWebMapperItem item)
        {
            return ((item.IsRecordable() && item.ComesFromUnprotectedDomain()) || (item.IsDownloadable() && item.ComesFromProtectedDomain()));
        }
    }

    // list helpers of the mapper: every access holds the list's lock
    internal static unsafe class CList<T> where T : MetaWebMapperItem
    {
        public static void PushBack(List<T> list, T item)
        {
            lock (list) list.Add(item);
        }

        private static T Find(List<T> list, uint id)
        {
            return list.Find(item => item.GetId() == id);
        }

        public static bool RemoveItem(List<T> list, uint id, bool isAborted, bool manualDownloadRequired, InvalidFolderInfo* rrpartsFilePath)
        {
            lock (list)
            {
                T item = Find(list, id);
                if (item != null)
                    item.UpdateState_Finished(isAborted, manualDownloadRequired, rrpartsFilePath);
                return item != null;
            }
        }

        public static bool RemoveItem(List<T> list, uint id)
        {
            lock (list)
            {
                T item = Find(list, id);
                if (item != null)
                    item.UpdateState_Finished();
                return item != null;
            }
        }

        public static bool UpdateDownloadProgress(List<T> list, uint id, uint bytesDownloaded)
        {
            lock (list)
            {
                T item = Find(list, id);
                if (item != null)
                    item.UpdateState_Progress(bytesDownloaded);
                return item != null;
            }
        }

        public static bool UpdateStreamActivity(List<T> list, uint id, bool isActive)
        {
            lock (list)
            {
                T item = Find(list, id);
                if (item == null)
                    return false;
                item.GetMetaWebItem().VideoHookingStreamActive = isActive;
                if (isActive)
                    item.ReviveMappingWindow();
                return true;
            }
        }

        public static void RemoveItemList(List<T> list, List<T> removables)
        {
            lock (list)
                foreach (T item in removables)
                    list.Remove(item);
        }
    }
}
