namespace ManagedInterfaces
{
    public interface IJobLimitConfig
    {
        int JobType { get; set; }
        int JobTrackCount { get; set; }
        int JobData { get; set; }
        int JobEndTime { get; set; }
        int JobTimeHour { get; set; }
        int JobTimeMinutes { get; set; }
    }
}
