using ManagedInterfaces;
using JobLimit;

class RunningJob : BindableObject, IRunningJob
{
    private IJobItemType jobType;
    private IJobItemData jobData1;
    private IJobItemData jobData2;

    public RunningJob()
    {
        jobType = null;
        jobData1 = null;
        jobData2 = null;
    }

    public IJobItemType JobType
    {
        get { return jobType; }
        set
        {
            if (jobType != value)
            {
                jobType = value;
                base.Notify("JobType");
            }
        }
    }

    public IJobItemData JobData1
    {
        get { return jobData1; }
        set
        {
            if (jobData1 != value)
            {
                jobData1 = value;
                base.Notify("JobData1");
            }
        }
    }

    public IJobItemData JobData2
    {
        get { return jobData2; }
        set
        {
            if (jobData2 != value)
            {
                jobData2 = value;
                base.Notify("JobData2");
            }
        }
    }
}
