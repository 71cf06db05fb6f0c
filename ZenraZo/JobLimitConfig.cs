/*
 * Exposes six integer job settings from the UserSettings section of an RSConfig as properties. The
 * constructor stores the config pointer and looks up each key once, giving each key the default
 * "0". Every getter and setter then reads or writes its key directly, so changes reach the config
 * at once. The pointers are static, so constructing a second instance repoints every instance at
 * the new config. The constructor must run before any property is used.
 */
namespace ZenraZo
{
    public class JobLimitConfig : ManagedInterfaces.IJobLimitConfig
    {
        /// <summary>
        /// Shared by all instances and set only by the constructor.
        /// </summary>
        static unsafe RSConfig* s_pConfig;
        static unsafe RSConfigSection* secUserSettings;
        static unsafe RSConfigKey* keyJobType;
        static unsafe RSConfigKey* keyJobData;
        static unsafe RSConfigKey* keyJobHour;
        static unsafe RSConfigKey* keyjobMinutes;
        static unsafe RSConfigKey* keyJobTimeCountdown;
        static unsafe RSConfigKey* keyJobTrackCount;

        public unsafe JobLimitConfig(RSConfig* pConfig)
        {
            s_pConfig = pConfig;
            secUserSettings = s_pConfig->GetSection("UserSettings");
            keyJobType = secUserSettings->GetKey("JobType", "0");
            keyJobData = secUserSettings->GetKey("JobData", "0");
            keyJobHour = secUserSettings->GetKey("JobHour", "0");
            keyjobMinutes = secUserSettings->GetKey("JobMinutes", "0");
            keyJobTimeCountdown = secUserSettings->GetKey("JobTimeCountdown", "0");
            keyJobTrackCount = secUserSettings->GetKey("JobTrackCount", "0");
        }

        public virtual unsafe int JobType
        {
            get { return keyJobType->GetInt(); }
            set { keyJobType->SetInt(value); }
        }

        public virtual unsafe int JobTrackCount
        {
            get { return keyJobTrackCount->GetInt(); }
            set { keyJobTrackCount->SetInt(value); }
        }

        public virtual unsafe int JobData
        {
            get { return keyJobData->GetInt(); }
            set { keyJobData->SetInt(value); }
        }

        /// <summary>
        /// Stored under the key JobTimeCountdown, not under a key named after the property.
        /// </summary>
        public virtual unsafe int JobEndTime
        {
            get { return keyJobTimeCountdown->GetInt(); }
            set { keyJobTimeCountdown->SetInt(value); }
        }

        public virtual unsafe int JobTimeHour
        {
            get { return keyJobHour->GetInt(); }
            set { keyJobHour->SetInt(value); }
        }

        public virtual unsafe int JobTimeMinutes
        {
            get { return keyjobMinutes->GetInt(); }
            set { keyjobMinutes->SetInt(value); }
        }
    }
}
