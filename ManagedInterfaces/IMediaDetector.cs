/*
 * Empty interface that is set through InterfacesCollector.setMediaDetector and returned by
 * ITormeraInterfaces.
 */
namespace ManagedInterfaces
{
    public interface IMediaDetector
    {
    }
}
