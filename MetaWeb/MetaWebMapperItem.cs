/*
 * Decides when a captured MetaWeb item may be mapped and tracks its download progress.
 * MappingWindow measures an item's age in milliseconds from its creation or last revival and rates
 * it too young, ready or too old against a minimum and maximum age. MetaWebMapperItem wraps one
 * MetaWebTormeraItem and records the domains recognized from its url and application title when it
 * is built. It picks the window bounds from the item's category and encryption flag, and
 * ReviveMappingWindow restarts the clock with those same bounds. Helper methods compare the
 * process id and creation time of two items, and MappedItemState collects finish, abort and
 * byte-count updates.
 */
using System;

namespace MetaWeb
{
    internal partial class MappingWindow
    {
        public enum Readiness
        {
            TooYoung,
            Ready,
            TooOld
        }

        double startTime;
        double minAge;
        double maxAge;

        public MappingWindow(double minAge, double maxAge)
        {
            revive(minAge, maxAge);
        }

        // milliseconds, the time base of the mapper
        public static double Now()
        {
            // DateTime ticks are 100 ns, so dividing by TicksPerMillisecond (10,000) gives
            // milliseconds; for example, 25,000 ticks is 2.5 ms.
            return DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond;
        }

        public void revive(double minAge, double maxAge)
        {
            // Restarts the age clock at the current time; checkReadiness measures age from this
            // value.
            this.startTime = Now();
            this.minAge = minAge;
            this.maxAge = maxAge;
        }

        /// <summary>
        /// Both bounds count as Ready. With a 300 to 3000 window, age 250 is TooYoung, 300 and 3000
        /// are Ready, and 3001 is TooOld.
        /// </summary>
        public MappingWindow.Readiness checkReadiness(double currTime)
        {
            MappingWindow.Readiness res = Readiness.TooYoung;
            double age = currTime - startTime;

            if (age < minAge)
            {
                res = Readiness.TooYoung;
            }
            else if (age > maxAge)
            {
                res = Readiness.TooOld;
            }
            else
            {
                res = Readiness.Ready;
            }

            return res;
        }
    }

    internal class MappedItemState
    {
        public bool isFinished;
        public bool isAborted;
        public bool manualDownloadRequired;

        /// <summary>
        /// UpdateState_Progress overwrites this value rather than adding to it.
        /// </summary>
        public uint bytesDownloaded;

        public MappedItemState()
        {
            isFinished = false;
            isAborted = false;
            manualDownloadRequired = false;
            bytesDownloaded = 0;
        }
    }

    internal partial class MetaWebMapperItem
    {
        MetaWebTormeraItem metaWebItem;
        /// <summary>
        /// When true, IsNonMappable reports the item as non-mappable whatever its category.
        /// </summary>
        bool isFollowUp;

        /// <summary>
        /// These three fields are set once in Init, so later changes to the item's url or title are
        /// not seen here.
        /// </summary>
        string appTitle;
        Domain urlDomain;
        Domain titleDomain;

        bool isMapped;
        MappingWindow mappingWindow;
        
        MappedItemState state;

        public MetaWebMapperItem(MetaWebTormeraItem metaWebItem, bool isFollowUp)
        {
            this.metaWebItem = metaWebItem;
            this.isFollowUp = isFollowUp;

            state = new MappedItemState();
            isMapped = false;

            // Init reads the item's info and category, so those must be set before the item is
            // wrapped; the window clock also starts here.
            Init();
        }

        private void Init()
        {
            appTitle = metaWebItem.info.AppTitle;
            urlDomain = DomainRecognizer.RecognizeUrl(metaWebItem.info.Url);
            titleDomain = DomainRecognizer.RecognizeTitle(appTitle);
            CreateMappingWindow();
        }

        public uint GetId()
        {
            // Cast from int, so a negative id wraps; for example, -1 becomes 4294967295.
            return (uint)metaWebItem.info.MetaWebId;
        }

        public MetaWebTormeraItem GetMetaWebItem()
        {
            return metaWebItem;
        }

        public MappedItemState GetMappedItemState()
        {
            return state;
        }

        public string GetDesc()
        {
            return String.Format("{0} id={1}", GetTypeAsString(), metaWebItem.info.MetaWebId);
        }

        public bool IsMapped
        {
            get { return isMapped; }
            set { isMapped = value; }
        }

        public void ReviveMappingWindow()
        {
            // Uses the same bounds and order as CreateMappingWindow. Recordable is tested before
            // encrypted, so an encrypted recordable item gets 300 to 3000 ms.
            if (IsRecordable())
            {
                mappingWindow.revive(300, 3000);
            }
            else if (IsEncrypted())
            {
                mappingWindow.revive(100, 20000);
            }
            else
            {
                mappingWindow.revive(1000, 3000);
            }
        }

        public bool IsEncrypted()
        {
            return metaWebItem.info.IsEncrypted;
        }

        public bool IsRecordable()
        {
            return MetaWebCategory.RECORDABLE_AUDIO == this.metaWebItem.Category;
        }

        public bool IsDownloadable()
        {
            return IsRecordable() == false;
        }
        public bool IsNonMappable()
        {
            bool b;
            if (isFollowUp)
            {
                b = true;
            }
            else
            {
                // A recordable item is non-mappable only when its lowercased process name equals
                // the name below. Other recordable items and all downloadable items that are not
                // follow-ups stay mappable.
                if (IsRecordable())
                {
                    string a = metaWebItem.ProcessName.ToLower();
                    b = a.Equals("itunes.exe");
                }
                else
                {
                    b = false;
                }
            }
            return b;
        }

        public bool IsTooOldToMap(double currTime)
        {
            return mappingWindow.checkReadiness(currTime) == MappingWindow.Readiness.TooOld;
        }

        public bool IsReadyToMap(double currTime)
        {
            return mappingWindow.checkReadiness(currTime) == MappingWindow.Readiness.Ready;
        }
        
        public bool IsCompatibleWith(MetaWebMapperItem anotherItem)
        {
            // Items are matched only within the same process id; the time gap is measured
            // separately by GetAgeDifference.
            return metaWebItem.ProcessId == anotherItem.metaWebItem.ProcessId;
        }

        public double GetAgeDifference(MetaWebMapperItem anotherItem)
        {
            // Absolute value, so the order of the two items does not matter; for example, creation
            // times 1200 and 900 give 300.
            return Math.Abs(metaWebItem.CreationTime - anotherItem.metaWebItem.CreationTime);
        }

        public bool ComesFromUnprotectedDomain()
        {
            // True if either the url or the title was recognized as unprotected.
            // ComesFromProtectedDomain runs the same test for protected domains, so one item can
            // satisfy both.
            return DomainRecognizer.IsUnprotected(urlDomain) || DomainRecognizer.IsUnprotected(titleDomain);
        }

        public bool ComesFromProtectedDomain()
        {
            return DomainRecognizer.IsProtected(urlDomain) || DomainRecognizer.IsProtected(titleDomain);
        }

        public unsafe void UpdateVideoWindowFrom(MetaWebMapperItem anotherItem)
        {
            // Copies the raw window handle pointer; no ownership of the window passes with it.
            metaWebItem.VideoWindowHandle = anotherItem.metaWebItem.VideoWindowHandle;
        }

        public void UpdateState_Finished()
        {
            state.isFinished = true;
        }

        public unsafe void UpdateState_Finished(bool isAborted, bool manualDownloadRequired, ATL.InvalidFolderInfo* rrpartsFilePath)
        {
            // The native path is copied into a managed string before the state is marked finished.
            metaWebItem.info.RRPartsFilePath = new string(rrpartsFilePath->AsPCSTR);

            state.isFinished = true;
            state.isAborted = isAborted;
            state.manualDownloadRequired = manualDownloadRequired;
        }

        public void UpdateState_Progress(uint bytesDownloaded)
        {
            state.bytesDownloaded = bytesDownloaded;
        }

        protected string GetTypeAsString()
        {
            string s;
            if (IsRecordable())
            {
                s = "recordable";
            }
            else
            {
                s = "downloadable";
            }
            return s;
        }

        protected void CreateMappingWindow()
        {
            // Encrypted items that are not recordable get the widest window, 100 to 20000 ms; all
            // remaining items get 1000 to 3000 ms.
            if (IsRecordable())
            {
                mappingWindow = new MappingWindow(300, 3000);
            }
            else if (IsEncrypted())
            {
                mappingWindow = new MappingWindow(100, 20000);
            }
            else
            {
                mappingWindow = new MappingWindow(1000, 3000);
            }
        }
    }
}
