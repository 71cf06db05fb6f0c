/*
 * Empty interface that is set through InterfacesCollector and returned by ITormeraInterfaces.
 */
namespace ManagedInterfaces
{
    public interface IConvertBusinessLogic
    {
    }
}
