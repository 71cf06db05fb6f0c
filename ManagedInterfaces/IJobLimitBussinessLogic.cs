/*
 * Controls a job limit. It opens the job dialog, starts and stops the limit, and exposes its
 * state, data model and running job. It takes progress in seconds, tracks and bits, and reports
 * whether the job is finished.
 */
namespace ManagedInterfaces
{
    public interface IJobLimitBussinessLogic
    {
        void OpenJobDialog();
        IJobCurrentState getJobCurrentState();
        IJobLimitDataModel getJobLimitDataModel();
        IRunningJob getRunningJob();
        bool IsJobRunning { get; }
        void StartJobLimit();
        void StopJobLimit();
        void IncrementSeconds(int sec);
        void IncrementTrackCount(int track);
        void IncrementData(int bits);
        bool IsJobFinished();
    }
}
