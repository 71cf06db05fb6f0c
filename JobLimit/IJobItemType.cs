/*
 * A job type entry pairing its display text with an eJobType value.
 */
namespace JobLimit
{
    public interface IJobItemType
    {
        string JobText { get; set; }
        eJobType JobType { get; set; }
    }
}
