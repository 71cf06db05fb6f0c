/*
 * A job list entry: shown text, numeric value and a current-selection flag.
 */
namespace JobLimit
{
    public interface IJobItemData
    {
        string ItemText { get; set; }
        int ItemValue { get; set; }
        bool IsCurrent { get; set; }
    }
}
