using System;
using System.Collections.Generic;
using ManagedInterfaces;
using JobLimit;

class JobLimitDataModel : BindableObject, IJobLimitDataModel, IDisposable
{
    private IJobLimitConfig jobLimitConfig;
    private IJobItemType currentJob;
    private bool bIsEnabled;
    int m_iProgressRange;
    int m_iJobTrackCount;

    private List<IJobItemType> jobTypesDisplayList;
    private List<IJobItemData> jobTrackCountDisplayList;
    private List<IJobItemData> jobDataAmountDisplayList;
    private List<IJobItemData> jobTimeDisplayList;
    private List<IJobItemData> jobHoursList;
    private List<IJobItemData> jobMinutestList;

    private static string trackTokens = "5, 10, 20, 30, 50, 100, 200, 300, 400, 500, 1000, 2000";

    private static string dataTokens = "20, 30, 50, 75, 100, 150, 200, 300, " +
                                    "500, 750, 1000, 1500, 2000, 3000, " +
                                    "5000, 7500, 10000, 15000, 20000, 30000";

    private static string timeTokens = "10, 15, 20, 30, 45, 60, 90, 120, 180, " +
                                        "300, 480, 720, 960, 1440";

    private static string hourTokens = "0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23";

    private static string minuteTokens = "0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55";

    public JobLimitDataModel(IJobLimitConfig config)
    {
        jobLimitConfig = config;
        bIsEnabled = true;
        jobTrackCountDisplayList = ParseTokens(trackTokens, "{0} tracks", config.JobTrackCount);
        jobDataAmountDisplayList = ParseTokens(dataTokens, "{0} MB", config.JobData);
        jobTimeDisplayList = ParseTokens(timeTokens, "{0} minutes", config.JobEndTime);
        jobHoursList = ParseTokens(hourTokens, "{0:00}", config.JobTimeHour);
        jobMinutestList = ParseTokens(minuteTokens, "{0:00}", config.JobTimeMinutes);

        jobTypesDisplayList = new List<IJobItemType>();
        jobTypesDisplayList.Add(new JobItemType("Stop after tracks", eJobType.eTrackCount));
        jobTypesDisplayList.Add(new JobItemType("Stop after data amount", eJobType.eDataAmount));
        jobTypesDisplayList.Add(new JobItemType("Stop after minutes", eJobType.eInMinutes));
        jobTypesDisplayList.Add(new JobItemType("Stop at clock time", eJobType.eAtClock));
        currentJob = jobTypesDisplayList.Find(t => (int)t.JobType == config.JobType) ?? jobTypesDisplayList[0];
    }

    // "5, 10, 20" -> items; the configured value (else the first) is the current one
    private static List<IJobItemData> ParseTokens(string tokens, string textFormat, int currentValue)
    {
        List<IJobItemData> items = new List<IJobItemData>();
        foreach (string token in tokens.Split(','))
        {
            int value = int.Parse(token.Trim());
            items.Add(new JobItemData(String.Format(textFormat, value), value));
        }
        (items.Find(i => i.ItemValue == currentValue) ?? items[0]).IsCurrent = true;
        return items;
    }

    private void OnDispose()
    {
        SaveToCfg();
    }

    public List<IJobItemType> JobTypesDisplayList
    {
        get { return jobTypesDisplayList; }
    }

    public List<IJobItemData> JobDataDisplayList
    {
        get
        {
            if (currentJob.JobType == eJobType.eDataAmount)
                return jobDataAmountDisplayList;
            else if (currentJob.JobType == eJobType.eTrackCount)
                return jobTrackCountDisplayList;
            else if (currentJob.JobType == eJobType.eInMinutes)
                return jobTimeDisplayList;
            else if (currentJob.JobType == eJobType.eAtClock)
                return jobHoursList;

            return null;
        }
        set { }
    }

    public List<IJobItemData> JobDataMinutesList
    {
        get
        {
            if (currentJob.JobType == eJobType.eAtClock)
                return jobMinutestList;
            else
                return null;
        }
    }

    public bool IsEnable
    {
        get { return bIsEnabled; }
        set { bIsEnabled = value; }
    }

    public IJobItemType CurrentJobTypeItem
    {
        get { return currentJob; }
        set
        {
            if (value != currentJob)
            {
                currentJob = value;
                base.Notify("CurrentJobDataItem");
                base.Notify("JobDataDisplayList");
                if (currentJob.JobType == eJobType.eAtClock)
                {
                    base.Notify("CurrentJobDataMinuteItem");
                    base.Notify("JobDataMinutesList");
                }
            }
        }
    }

    public IJobItemData CurrentJobDataItem
    {
        get
        {
            List<IJobItemData> list = JobDataDisplayList;
            if (null != list)
            {
                foreach (IJobItemData item in list)
                {
                    if (item.IsCurrent)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        set
        {
            List<IJobItemData> list = JobDataDisplayList;
            if (null != list)
            {
                foreach (IJobItemData item in list)
                {
                    item.IsCurrent = false;
                }
                if (null != value)
                    value.IsCurrent = true;
            }
        }
    }

    public IJobItemData CurrentJobDataMinuteItem
    {
        get
        {
            foreach (IJobItemData item in jobMinutestList)
            {
                if (item.IsCurrent)
                {
                    return item;
                }
            }
            return null;
        }
        set
        {
            foreach (IJobItemData item in jobMinutestList)
            {
                item.IsCurrent = false;
            }
            if (null != value)
                value.IsCurrent = true;
        }
    }

    private void SaveToCfg()
    {
        jobLimitConfig.JobType = (int)CurrentJobTypeItem.JobType;

        foreach (JobItemData item in jobTrackCountDisplayList)
        {
            if (item.IsCurrent)
            {
                jobLimitConfig.JobTrackCount = item.ItemValue;
                break;
            }
        }
        foreach (JobItemData item in jobDataAmountDisplayList)
        {
            if (item.IsCurrent)
            {
                jobLimitConfig.JobData = item.ItemValue;
                break;
            }
        }
        foreach (JobItemData item in jobTimeDisplayList)
        {
            if (item.IsCurrent)
            {
                jobLimitConfig.JobEndTime = item.ItemValue;
                break;
            }
        }
        foreach (JobItemData item in jobHoursList)
        {
            if (item.IsCurrent)
            {
                jobLimitConfig.JobTimeHour = item.ItemValue;
                break;
            }
        }
        foreach (JobItemData item in jobMinutestList)
        {
            if (item.IsCurrent)
            {
                jobLimitConfig.JobTimeMinutes = item.ItemValue;
                break;
            }
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            OnDispose();
        }
    }

    public sealed override void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
