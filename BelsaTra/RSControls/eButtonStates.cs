/*
 * Button statuses that key each state's images and text colours.
 */
namespace BelsaTra.RSControls
{
    public enum eButtonStates
    {
        eBS_UP,
        eBS_MOUSE_OVER,
        eBS_DOWN,
        eBS_DISABLED
    }
}
