/*
 * Holds one item's processing state as a public, writable field.
 */
namespace TormeraItems
{
    public class ManagedTormeraItemState
    {
        public ProcessingStateType ProcessingState;
    }
}
