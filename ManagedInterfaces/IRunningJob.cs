/*
 * A running job: its type entry and two data entries, JobData1 and JobData2.
 */
namespace ManagedInterfaces
{
    public interface IRunningJob
    {
        JobLimit.IJobItemType JobType { get; set; }
        JobLimit.IJobItemData JobData1 { get; set; }
        JobLimit.IJobItemData JobData2 { get; set; }
    }
}
