// Stand-in for the music catalogue web service (the store's SOAP "AWSECommerceService") that the
// store plug-in searches: HTTPS on 127.0.0.1 with the certificate made by catalogue-certificate.sh.
// It answers ItemSearch (the items of its catalogue file whose title or artist holds the keywords,
// ten a page, with the total and the page count) and ItemLookup (one item by ASIN), and refuses a
// request whose signature headers do not match the secret key it is given. The plug-in reaches it
// when the setting Amazon/ECommerceServer points here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public class CatalogueServer : IDisposable
{
    const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    const string Service = "http://webservices.amazon.com/AWSECommerceService/2011-08-01";
    const int PageSize = 10;

    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly X509Certificate2 certificate;
    readonly List<XElement> catalogue;
    readonly string secretKey;
    public readonly List<string> Requests = new List<string>();

    public string Url { get; private set; }

    public static string CertificateFile
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("TORMERA_CATALOGUE_CERT_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".config", "tormera-catalogue");
            return Path.Combine(dir, "catalogue.pfx");
        }
    }

    public CatalogueServer(string catalogueFile, string secretKey)
    {
        certificate = new X509Certificate2(CertificateFile, "");
        catalogue = XDocument.Load(catalogueFile).Root.Elements("Item").ToList();
        this.secretKey = secretKey;
        listener.Start();
        Url = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/onca/soap?Service=AWSECommerceService";
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            new Thread(() => Answer(client)) { IsBackground = true }.Start();
        }
    }

    void Answer(TcpClient client)
    {
        using (client)
        using (SslStream ssl = new SslStream(client.GetStream()))
        {
            try
            {
                ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                string headers = ReadHeaders(ssl);
                int length = 0;
                foreach (string line in headers.Split(new[] { "\r\n" }, StringSplitOptions.None))
                {
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(15).Trim());
                    if (line.StartsWith("Expect: 100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                }
                byte[] body = new byte[length];
                for (int read = 0, n = 1; read < length && n > 0; read += n)
                    n = ssl.Read(body, read, length - read);
                int status;
                string answer = Respond(XDocument.Parse(Encoding.UTF8.GetString(body)), out status);
                byte[] content = Encoding.UTF8.GetBytes(answer);
                Write(ssl, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Internal Server Error") + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                ssl.Write(content);
                ssl.Flush();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("CatalogueServer: " + ex.Message);
            }
        }
    }

    static string ReadHeaders(Stream stream)
    {
        StringBuilder headers = new StringBuilder();
        while (!headers.ToString().EndsWith("\r\n\r\n"))
        {
            int b = stream.ReadByte();
            if (b < 0)
                break;
            headers.Append((char)b);
        }
        return headers.ToString();
    }

    static void Write(Stream stream, string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }

    string Respond(XDocument request, out int status)
    {
        XElement body = request.Descendants(XName.Get("Body", Soap)).First().Elements().First();
        string operation = body.Name.LocalName;
        lock (Requests)
            Requests.Add(operation);
        Func<string, string> header = name => (string)request.Descendants().FirstOrDefault(e => e.Name.LocalName == name && e.Parent.Name.LocalName == "Header");
        string timestamp = header("Timestamp");
        // Only the signature is checked here, not the timestamp's age. The real service refuses a
        // request whose timestamp is more than 15 minutes off.
        if (header("AWSAccessKeyId") == null || timestamp == null || header("Signature") != AmazonPurchase.AmazonSigningEndpointBehavior.Sign(secretKey, operation, timestamp))
        {
            status = 500;
            return Envelope(new XElement(XName.Get("Fault", Soap), new XElement("faultcode", "aws:InvalidSignature"), new XElement("faultstring", "The request signature does not match")));
        }
        status = 200;
        Func<string, string> field = name => (string)body.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
        XNamespace ns = Service;
        if (operation == "ItemLookup")
        {
            string asin = field("ItemId");
            return Envelope(new XElement(ns + "ItemLookupResponse", new XElement(ns + "Items",
                catalogue.Where(i => (string)i.Attribute("ASIN") == asin).Select(Item))));
        }
        string[] keywords = (field("Keywords") ?? "").ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        List<XElement> matches = catalogue.Where(i => keywords.All(k => ((string)i.Attribute("Title") + " " + (string)i.Attribute("Artist")).ToLowerInvariant().Contains(k))).ToList();
        int page = int.Parse(field("ItemPage") ?? "1");
        return Envelope(new XElement(ns + "ItemSearchResponse", new XElement(ns + "Items",
            new XElement(ns + "TotalResults", matches.Count),
            new XElement(ns + "TotalPages", (matches.Count + PageSize - 1) / PageSize),
            matches.Skip((page - 1) * PageSize).Take(PageSize).Select(Item))));
    }

    static XElement Item(XElement item)
    {
        XNamespace ns = Service;
        string asin = (string)item.Attribute("ASIN");
        return new XElement(ns + "Item",
            new XElement(ns + "ASIN", asin),
            new XElement(ns + "DetailPageURL", "http://www.amazon.de/dp/" + asin),
            new XElement(ns + "ItemAttributes",
                new XElement(ns + "Creator", new XAttribute("Role", "Primary Contributor"), (string)item.Attribute("Artist")),
                new XElement(ns + "ProductTypeName", (string)item.Attribute("Type")),
                new XElement(ns + "Title", (string)item.Attribute("Title"))),
            item.Attribute("Price") == null ? null : new XElement(ns + "OfferSummary", new XElement(ns + "LowestNewPrice", new XElement(ns + "FormattedPrice", (string)item.Attribute("Price")))),
            item.Attribute("Tracks") == null ? null : new XElement(ns + "RelatedItems", new XElement(ns + "RelationshipType", "Tracks"), new XElement(ns + "RelatedItemCount", (string)item.Attribute("Tracks"))));
    }

    static string Envelope(XElement content)
    {
        return new XDocument(new XElement(XName.Get("Envelope", Soap), new XElement(XName.Get("Body", Soap), content))).ToString(SaveOptions.DisableFormatting);
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
