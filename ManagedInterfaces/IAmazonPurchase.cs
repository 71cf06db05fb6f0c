/*
 * Its only member is ShutDown; InterfacesCollector sets it and ITormeraInterfaces returns it.
 */
namespace ManagedInterfaces
{
    public interface IAmazonPurchase
    {
        void ShutDown();
    }
}
