// The HTTP side of the server stand-ins (cover server, cloud server): listens on a free port of
// 127.0.0.1 and hands each request to the stand-in on a background thread.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public abstract class LoopbackHttpServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    public string BaseUrl { get; private set; }

    protected LoopbackHttpServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    protected abstract void Answer(HttpListenerContext context);

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Answer(context);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
