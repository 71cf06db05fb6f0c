/*
 * Job kinds; eNoJob comes first, so it is the default value 0.
 */
namespace JobLimit
{
    public enum eJobType
    {
        eNoJob,
        eTrackCount,
        eDataAmount,
        eInMinutes,
        eAtClock
    }
}
