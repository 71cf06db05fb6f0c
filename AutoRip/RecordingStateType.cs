/*
 * Recording states an item can be in. RadioItem.RecordingState notifies only when its value
 * changes.
 */
namespace AutoRip
{
    public enum RecordingStateType
    {
        NotRecording,
        Recording,
        Stopping
    }
}
