/*
 * Returned by ITormeraComponent.getComponentThreadSafeOperations, with one method that initialises
 * or updates component data.
 */
namespace ManagedInterfaces
{
    public interface IComponentThreadSafeOperations
    {
        void InitOrUpdateComponentDataOnMyThread();
    }
}
