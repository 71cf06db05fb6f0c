/*
 * A component fills a collector with its interfaces, exposes thread-safe operations and receives
 * notifications.
 */
namespace ManagedInterfaces
{
    public interface ITormeraComponent
    {
        void getInterfaces(InterfacesCollector collector);
        IComponentThreadSafeOperations getComponentThreadSafeOperations();
        void Notify(EAudialsNotifications notification);
    }
}
