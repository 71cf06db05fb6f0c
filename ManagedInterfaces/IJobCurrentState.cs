/*
 * Job status: its text, integer progress and whether a job is active.
 */
namespace ManagedInterfaces
{
    public interface IJobCurrentState
    {
        string JobText { get; set; }
        int JobProgress { get; set; }
        bool IsJobActive { get; set; }
    }
}
