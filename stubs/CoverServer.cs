// Stand-in for the album-cover server: serves the images of a folder ("<id>.jpg") over HTTP on
// 127.0.0.1 under the same paths as the real server ("/images/P/<id>.01.LZZZZZZZ.jpg"); an
// unknown id gets 404. The program reaches it when its setting Covers/CoverUrl points here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class CoverServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    public string CoverUrl { get; private set; }

    public CoverServer(string folder)
    {
        this.folder = folder;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string prefix = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(prefix);
        listener.Start();
        CoverUrl = prefix + "images/P/{0}.01.LZZZZZZZ.jpg";
        new Thread(Serve) { IsBackground = true }.Start();
    }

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
            string name = Path.GetFileName(context.Request.Url.AbsolutePath);
            string file = Path.Combine(folder, name.Split('.')[0] + ".jpg");
            if (name.EndsWith(".01.LZZZZZZZ.jpg") && File.Exists(file))
            {
                byte[] image = File.ReadAllBytes(file);
                context.Response.ContentType = "image/jpeg";
                context.Response.OutputStream.Write(image, 0, image.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
