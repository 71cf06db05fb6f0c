/*
 * Ripping button states; RippingButtonStateRip shares START_RIPPING's value 0, and cancel is 1.
 */
namespace AutoRip
{
    public enum EnumRippingButtonState
    {
        START_RIPPING,
        RippingButtonStateCancel,
        RippingButtonStateRip = START_RIPPING
    }
}
