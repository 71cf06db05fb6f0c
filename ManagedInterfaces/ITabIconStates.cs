/*
 * A tab icon's LED state, and whether its playing icon should show.
 */
namespace ManagedInterfaces
{
    public interface ITabIconStates
    {
        ELedState LedState { get; set; }
        bool PlayingIconShouldBeVisible { get; set; }
    }
}
