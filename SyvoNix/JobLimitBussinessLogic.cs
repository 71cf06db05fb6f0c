using System;
using ManagedInterfaces;
using System.Windows;
using JobLimit;

public partial class JobLimitBussinessLogic : IJobLimitBussinessLogic
{
    int m_jobProgress;
    int m_progressRange;
    JobCurrentState jobCurrentState;
    JobLimitDataModel jobLimitDataModel;
    RunningJob runningJob;

    unsafe CJobSectionManager* unmanagedParent;

    public unsafe JobLimitBussinessLogic(CJobSectionManager* p, ITormeraInterfaces tormeraInterface)
    {
        unmanagedParent = p;
        jobCurrentState = new JobCurrentState();
        jobLimitDataModel = new JobLimitDataModel(tormeraInterface.getZenraZo().getJobLimitConfig());
        runningJob = new RunningJob();
        m_jobProgress = 0;
        m_progressRange = 0;
        StopJobLimit();
    }

    // This needs to be public because of interface matching
    public void OpenJobDialog()
    {
        TormeraGUI.JobDialog w = new TormeraGUI.JobDialog(this);
        w.ShowDialog();
    }

    public IJobCurrentState getJobCurrentState()
    {
        IJobCurrentState o = jobCurrentState;
        return o;
    }

    public IJobLimitDataModel getJobLimitDataModel()
    {
        IJobLimitDataModel o = jobLimitDataModel;
        return o;
    }

    public IRunningJob getRunningJob()
    {
        IRunningJob o = runningJob;
        return o;
    }

    public bool IsJobRunning
    {
        get { return (GetRunningJobType() != eJobType.eNoJob); }
    }

    public void UpdateCurrentstate(string text, int progressJob)
    {
        jobCurrentState.JobText = text;
        jobCurrentState.JobProgress = progressJob;
    }

    public void IncrementSeconds(int sec)
    {
        if (GetRunningJobType() == eJobType.eInMinutes)
            UpdateJobProgress(sec, eJobType.eInMinutes);
        else if (GetRunningJobType() == eJobType.eAtClock)
            UpdateJobProgress(sec, eJobType.eAtClock);
    }
    public void IncrementTrackCount(int track)
    {
        UpdateJobProgress(track, eJobType.eTrackCount);
    }
    public void IncrementData(int bits)
    {
        UpdateJobProgress(bits, eJobType.eDataAmount);
    }

    public eJobType GetRunningJobType()
    {
        return (runningJob.JobType == null) ? eJobType.eNoJob : runningJob.JobType.JobType;
    }

    // starts the limit chosen in the data model
    public void StartJobLimit()
    {
        runningJob.JobType = jobLimitDataModel.CurrentJobTypeItem;
        runningJob.JobData1 = jobLimitDataModel.CurrentJobDataItem;
        runningJob.JobData2 = jobLimitDataModel.JobDataMinutesList != null ? jobLimitDataModel.CurrentJobDataMinuteItem : null;
        m_jobProgress = 0;
        switch (GetRunningJobType())
        {
            case eJobType.eInMinutes:
                m_progressRange = runningJob.JobData1.ItemValue * 60;
                break;
            case eJobType.eAtClock:
                m_progressRange = CalculateTimer(runningJob.JobData1.ItemValue, runningJob.JobData2.ItemValue);
                break;
            default:
                m_progressRange = runningJob.JobData1.ItemValue;
                break;
        }
        jobCurrentState.IsJobActive = true;
        UpdateCurrentstate(GetRemainData(), 0);
    }

    public void StopJobLimit()
    {
        runningJob.JobType = null;
        runningJob.JobData1 = null;
        runningJob.JobData2 = null;
        m_jobProgress = 0;
        m_progressRange = 0;
        jobCurrentState.IsJobActive = false;
        UpdateCurrentstate(string.Empty, 0);
    }

    // what is left of the running job, for its display
    public string GetRemainData()
    {
        int remain = m_progressRange - m_jobProgress;
        switch (GetRunningJobType())
        {
            case eJobType.eTrackCount:
                return remain + " tracks left";
            case eJobType.eDataAmount:
                return remain + " MB left";
            case eJobType.eInMinutes:
            case eJobType.eAtClock:
                return TimeSpan.FromSeconds(remain) + " left";
            default:
                return string.Empty;
        }
    }

    public bool IsJobFinished()
    {
        return (m_jobProgress == m_progressRange) && (GetRunningJobType() != eJobType.eNoJob);
    }

    private int CalculateTimer(int hours, int minutes)
    {
        DateTime timeFrame = DateTime.Now;
        int iHours = 0, iMinutes = 0;

        if (timeFrame.Hour > hours)
        {
            iHours = 23 - (timeFrame.Hour - hours);
            iMinutes = 60 - (timeFrame.Minute - minutes);
        }
        else if (timeFrame.Hour == hours)
        {
            if (timeFrame.Minute >= minutes)
            {
                iHours = 23 - (timeFrame.Hour - hours);
                iMinutes = 60 - (timeFrame.Minute - minutes);
            }
            else
            {
                iHours = 0;
                iMinutes = minutes - timeFrame.Minute;
            }
        }
        else
        {
            iHours = hours - timeFrame.Hour;
            iMinutes = minutes - timeFrame.Minute;
        }
        TimeSpan t = new TimeSpan(0, iHours, iMinutes, 0);
        DateTime start = timeFrame + t;
        TimeSpan diff = start - timeFrame;
        return (int)diff.TotalSeconds;
    }

    private void UpdateJobProgress(int lValue, eJobType jobType)
    {
        if (GetRunningJobType() == jobType && jobType != eJobType.eNoJob)
        {
            m_jobProgress = m_jobProgress + lValue;
            if (m_jobProgress > m_progressRange)
            {
                m_jobProgress = m_progressRange;
            }
            UpdateCurrentstate(GetRemainData(), m_jobProgress * 100 / m_progressRange);
        }
    }
}
