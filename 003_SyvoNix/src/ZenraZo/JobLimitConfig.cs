namespace ZenraZo
{
    public class JobLimitConfig : ManagedInterfaces.IJobLimitConfig
    {
        static unsafe RSConfig* s_pConfig;
        static unsafe RSConfigSection* secUserSettings;
        static unsafe RSConfigKey* keyJobType;
        static unsafe RSConfigKey* keyJobData;
        static unsafe RSConfigKey* keyJobHour;
        static unsafe RSConfigKey* keyjobMinutes;
        static unsafe RSConfigKey* keyJobTimeCountdown;
        static unsafe RSConfigKey* keyJobTrackCount;
    }
}
