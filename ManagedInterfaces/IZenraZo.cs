/*
 * Gives the music television configuration and the job limit configuration objects.
 */
namespace ManagedInterfaces
{
    public interface IZenraZo
    {
        IMusicTelevisionConfig getMusicTelevisionConfig();
        IJobLimitConfig getJobLimitConfig();
    }
}
