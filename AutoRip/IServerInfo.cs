/*
 * Read-only server name and type for a recording source.
 */
namespace AutoRip
{
    public interface IServerInfo
    {
        string ServerType { get; }
        string ServerName { get; }
    }
}
