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
