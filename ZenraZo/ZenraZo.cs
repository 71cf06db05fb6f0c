/*
 * Gives managed code access to the native configuration object. ZenraZo keeps the native config
 * pointer in a static field and builds one wrapper per config area on its first request, passing
 * that pointer along. MusicTelevisionConfig looks up its section and keys once in its constructor.
 * It keeps the user folder path, a lower-cased country code and a sorted country table in managed
 * fields.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;
using ManagedInterfaces;

namespace ZenraZo
{
    // This is thin layer of access to our native configuration system used in Tormera
    public class ZenraZo : IZenraZo
    {        
        /// <summary>
        /// Static, so every instance shares one pointer. The constructor's assertion checks that
        /// only one instance is set up, because a second would replace the pointer for all
        /// instances.
        /// </summary>
        private unsafe static RSConfig* m_pRSConfig = null;
        MusicTelevisionConfig m_MusicTelevisionConfig;
        JobLimitConfig m_JobLimitConfig;
        public unsafe ZenraZo(IntPtr ptrConfig)
        {
            // The assertion fires only in debug builds; in release builds a second construction
            // simply replaces the shared pointer.
            Debug.Assert(null == m_pRSConfig, "Please init ZenraZo only once per Tormera!!");
            m_pRSConfig        = (RSConfig*)ptrConfig.ToPointer();      
            m_MusicTelevisionConfig = null;
            m_JobLimitConfig   = null;
        }
        public virtual unsafe IMusicTelevisionConfig getMusicTelevisionConfig()
        {
            // Built on the first call and reused afterwards, so every caller shares one wrapper
            // over the pointer the constructor set.
            if (null == m_MusicTelevisionConfig)
            {
                m_MusicTelevisionConfig = new MusicTelevisionConfig(m_pRSConfig);
            }
            return m_MusicTelevisionConfig;
        }   
        public virtual unsafe IJobLimitConfig getJobLimitConfig()
        {
            // Uses the same build-on-first-call pattern for the job limit settings wrapper.
            if (null == m_JobLimitConfig)
            {
                m_JobLimitConfig = new JobLimitConfig(m_pRSConfig);
            }
            return m_JobLimitConfig;
        }
     }

    public class MusicTelevisionConfig : IMusicTelevisionConfig
    {
        private unsafe RSConfig* m_pRSConfig;
        private string m_strMTVUserFolderPath;
        private string m_strCurrentCountry;
        private SortedList<string, string> m_CountryDictionary;
        private unsafe RSConfigSection *secMusicTelevision;      
        private unsafe RSConfigKey *keyLastUpdate;
        private unsafe RSConfigKey *keyUpdateDelay;
        private unsafe RSConfigKey *keyUpdateURL;
        private unsafe RSConfigKey *keyVersionURL;
        private unsafe RSConfigKey* keyMyFileVer;
        private unsafe RSConfigKey *keyMinimumSecondsToReport;
        private unsafe RSConfigKey *keyReportURLSkeleton;
        private unsafe RSConfigKey* keyBaseURL_on_CDN;

        public unsafe MusicTelevisionConfig(RSConfig* pRSConfig)
        {
            m_pRSConfig = pRSConfig;
            m_CountryDictionary = new SortedList<string, string>();
            // The section and its key handles are looked up once here and kept as raw pointers,
            // and each key is requested with an empty string as its second argument.
            secMusicTelevision = m_pRSConfig->GetSection("MusicTelevision");
            keyLastUpdate = secMusicTelevision->GetKey("LastUpdate", "");
            keyUpdateDelay = secMusicTelevision->GetKey("UpdateDelay", "");
            keyUpdateURL = secMusicTelevision->GetKey("UpdateURL", "");
            keyVersionURL = secMusicTelevision->GetKey("VersionURL", "");
            keyMyFileVer = secMusicTelevision->GetKey("MyFileVer", "");
            keyMinimumSecondsToReport = secMusicTelevision->GetKey("MinimumSecondsToReport", "");
            keyReportURLSkeleton = secMusicTelevision->GetKey("ReportURLSkeleton", "");
            keyBaseURL_on_CDN = secMusicTelevision->GetKey("BaseURL_on_CDN", "");
        }
        public virtual string MusicTelevisionUserFolderPath
        {
            get
            {
                return m_strMTVUserFolderPath;
            }
            set
            {
                m_strMTVUserFolderPath = value;
            }
        }
        public virtual string CurrentCountry
        {
            get
            {
                return m_strCurrentCountry;
            }
            set
            {
                m_strCurrentCountry = value;
                // Non-empty values are lower-cased with the current culture, so DE becomes de;
                // null and empty values are stored as given.
                if(!string.IsNullOrEmpty(m_strCurrentCountry))
                {
                    m_strCurrentCountry = m_strCurrentCountry.ToLower();
                }
            }
        }
        public virtual SortedList<string, string> CountryDictionary
        {
            get
            {
                return m_CountryDictionary;
            }
            set
            {
                // The table is replaced by reference, so the caller's list is shared rather than
                // copied.
                m_CountryDictionary = value;
            }
        }
      
    }
}
