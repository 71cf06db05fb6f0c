/*
 * Two visual states for the manual rip button: Normal and Active.
 */
namespace AutoRip
{
    public enum EnumManualRipButtonState
    {
        Normal,
        Active
    }
}
