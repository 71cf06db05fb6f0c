/*
 * Supplies the HTTP proxy from the program's configuration to .NET web requests. It rereads the
 * configured value on every bypass check and rebuilds the proxy Uri only when that string has
 * changed.
 */
using System;
using System.Net;
using ManagedInterfaces;


class TormeraHttpProxy : IWebProxy
{
    ICredentials credentials; // proxy credentials    
    string currentTormeraProxyString;
    Uri currentTormeraProxyUri;
    int requestsCounter;
    public TormeraHttpProxy()
    {
        credentials = null;
        requestsCounter = 0;
        currentTormeraProxyString = String.Empty;
        currentTormeraProxyUri = null;
    }
    

    #region IWebProxy Members

    // the proxy of the program's settings ("host:port"; empty: direct connection)
    public virtual Uri GetProxy(Uri destination)
    {
        requestsCounter++;
        // IsBypassed rereads the setting first, so each request uses the current configuration.
        // For a bypassed host the destination itself is returned, which tells the caller to
        // connect directly.
        return IsBypassed(destination) ? destination : currentTormeraProxyUri;
    }

    public virtual bool IsBypassed(Uri host)
    {
        ReadProxySetting();
        // No proxy configured, or a loopback host, means a direct connection.
        return currentTormeraProxyUri == null || host.IsLoopback;
    }

    private unsafe void ReadProxySetting()
    {
        string proxyString = RSConfig.Instance()->GetSection("Proxy")->GetKey("HttpProxy", "")->GetString();
        // Comparing with the cached string avoids building a new Uri on every request when the
        // setting has not changed.
        if (proxyString != currentTormeraProxyString)
        {
            currentTormeraProxyString = proxyString;
            currentTormeraProxyUri = String.IsNullOrEmpty(proxyString) ? null : new Uri(proxyString.Contains("://") ? proxyString : "http://" + proxyString);
        }
    }

    public virtual ICredentials Credentials
    {
        get
        {
            return credentials;
        }
        set
        {
            credentials = value;
        }
    }
    #endregion
}
