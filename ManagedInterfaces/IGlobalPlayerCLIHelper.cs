/*
 * Empty interface returned by ITormeraInterfaces.getGlobalPlayerCLIHelper, with no setter in
 * InterfacesCollector.
 */
namespace ManagedInterfaces
{
    public interface IGlobalPlayerCLIHelper
    {
    }
}
