/*
 * Empty interface; it declares no members and carries only its type.
 */
namespace ManagedInterfaces
{
    public interface IPPQCountersStatus
    {
    }
}
