/*
 * Button states for opening the recording timer; CLOSED shares Normal's value.
 */
namespace AutoRip
{
    public enum EnumOpenRecordingTimerButtonState
    {
        Normal,
        Active,
        CLOSED = Normal
    }
}
