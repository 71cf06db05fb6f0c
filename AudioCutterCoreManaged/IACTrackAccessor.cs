/*
 * Managed contract for a single track, exposing only GetMapings.
 */
namespace AudioCutterCoreManaged
{
    public interface IACTrackAccessor
    {
        void GetMapings();

    }
}
