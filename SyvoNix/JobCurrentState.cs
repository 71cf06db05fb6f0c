using System;
using ManagedInterfaces;
using JobLimit;

class JobCurrentState : BindableObject, IJobCurrentState
{
    private string jobText;
    private int jobProgress;
    private bool isJobActive;

    public JobCurrentState()
    {
        jobProgress = 0;
    }

    public string JobText
    {
        get { return jobText; }
        set
        {
            if (String.Compare(this.jobText, value) != 0)
            {
                jobText = value;
                base.Notify("JobText");
            }
        }
    }

    public int JobProgress
    {
        get { return jobProgress; }
        set
        {
            if (jobProgress != value)
            {
                jobProgress = value;
                base.Notify("JobProgress");
            }
        }
    }

    public bool IsJobActive
    {
        get { return isJobActive; }
        set
        {
            if (isJobActive != value)
            {
                isJobActive = value;
                base.Notify("IsJobActive");
            }
        }
    }
}
