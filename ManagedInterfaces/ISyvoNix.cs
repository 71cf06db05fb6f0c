/*
 * Empty interface set by InterfacesCollector.setSyvoNix and returned by getSyvoNix.
 */
namespace ManagedInterfaces
{
    public interface ISyvoNix
    {
    }
}
