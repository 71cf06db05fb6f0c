/*
 * Contract for a component that runs a whole synchronization through one parameterless Synchronize
 * call.
 */
namespace AudialsComponents.AudialsSync
{
    public interface AudialsSynchronizerInterface
    {
        void Synchronize();
    }
}
