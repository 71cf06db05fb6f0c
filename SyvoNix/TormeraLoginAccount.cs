/*
 * Holds one account's credentials and addresses and computes the HTTP Basic authorization header
 * line from them once, at construction. The parameterless constructor makes the anonymous account,
 * whose strings all stay null.
 */
using System;
using System.Text;
using ManagedInterfaces;

class TormeraLoginAccount : ManagedInterfaces.ITormeraLoginAccount
{
    public string username;
    public string password;
    public string authenticationHeader;
    public string baseUrl;
    public string editAccountUrl;
    public bool isAnonymous;

    public TormeraLoginAccount()
    {
        isAnonymous = true;
    }

    public TormeraLoginAccount(string username, string password, string baseUrl, string editAccountUrl)
    {
        this.username = username;
        this.password = password;
        this.baseUrl = baseUrl;
        this.editAccountUrl = editAccountUrl;
        this.authenticationHeader = createAuthHeader(username, password);
        this.isAnonymous = false;
    }

    public virtual string Username { get { return username; } }
    public string getPassword() { return password; }
    public virtual string AuthenticationHeader { get { return authenticationHeader; } }
    public virtual string BaseUrl { get { return baseUrl; } }
    public virtual string EditAccountUrl { get { return editAccountUrl; } }

    private string createAuthHeader(string username, string password)
    {
        // Encoding as UTF-16 and converting to UTF-8 gives the same bytes as encoding as UTF-8
        // directly. For user a and password b the result is "Authorization: Basic YTpi", which
        // already includes the header name, so callers use it as a whole header line.
        byte[] unicodeBytes = System.Text.Encoding.Unicode.GetBytes(username + ":" + password);
        byte[] plainTextBytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, unicodeBytes);

        return "Authorization: Basic " + System.Convert.ToBase64String(plainTextBytes);
    }
}
