/*
 * Contract for fetching a cover by ID and reporting it through a callback.
 */
namespace AutoTag
{
    public interface IAutoTagger
    {
        void GetCoverAsynchronously(string amazonID, CoverResultDelegate deleg);
    }
}
