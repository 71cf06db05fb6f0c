/*
 * Empty interface set by InterfacesCollector.setTormeraOptionsDialog and returned by its matching
 * getter.
 */
namespace ManagedInterfaces
{
    public interface ITormeraOptionsDialog
    {
    }
}
