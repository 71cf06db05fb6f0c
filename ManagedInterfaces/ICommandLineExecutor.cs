/*
 * Member-less interface, registered through ITormeraSettings.RegisterCommandLineExecutor together
 * with an integer id.
 */
namespace ManagedInterfaces
{
    public interface ICommandLineExecutor
    {
    }
}
