// Stand-in for the album-cover server: serves the images of a folder ("<id>.jpg") over HTTP on
// 127.0.0.1 under the same paths as the real server ("/images/P/<id>.01.LZZZZZZZ.jpg"); an
// unknown id gets 404. The program reaches it when its setting Covers/CoverUrl points here.
using System.IO;
using System.Net;

public class CoverServer : LoopbackHttpServer
{
    readonly string folder;

    public string CoverUrl
    {
        get { return BaseUrl + "images/P/{0}.01.LZZZZZZZ.jpg"; }
    }

    public CoverServer(string folder)
    {
        this.folder = folder;
    }

    protected override void Answer(HttpListenerContext context)
    {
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
    }
}
