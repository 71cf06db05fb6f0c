/*
 * Read-only account details: username, authentication header, base URL and edit-account URL.
 */
namespace ManagedInterfaces
{
    public interface ITormeraLoginAccount
    {
        string Username { get; }
        string AuthenticationHeader { get; }
        string BaseUrl { get; }
        string EditAccountUrl { get; }
    }
}
