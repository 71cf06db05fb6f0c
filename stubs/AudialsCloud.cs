// Stand-ins for the cloud: the cloud client library (AudialsCloudComunicator) and the cloud
// server (CloudServer). The server keeps the records (WBOs) of each user and collection in memory
// and answers on 127.0.0.1: GET /<user>/<collection> returns them as JSON, POST stores the JSON
// records it is sent (a record replaces the one with the same id). The client reaches the server
// named by the setting Cloud/ServerUrl.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ManagedInterfaces;
using Newtonsoft.Json;

namespace AudialsComponents.AudialsSync
{
    public class AudialsCloudResponse
    {
        public bool Succeeded;
        public string Message;
    }

    public class AudialsCloudComunicator
    {
        public enum eCollection
        {
            COLLECTION_FAVORITES
        }

        public const string DefaultServerUrl = "https://sync.tormera.com/";

        readonly eCollection collection;

        public AudialsCloudComunicator(ITormeraLoginAccount account, eCollection collection)
        {
            UserAccount = account;
            this.collection = collection;
        }

        public ITormeraLoginAccount UserAccount { get; private set; }

        unsafe string CollectionUrl()
        {
            string server = RSConfig.Instance()->GetSection("Cloud")->GetKey("ServerUrl", DefaultServerUrl)->GetString();
            return server.TrimEnd('/') + "/" + Uri.EscapeDataString(UserAccount.Username ?? "") + "/" + collection;
        }

        WebClient Client()
        {
            var client = new WebClient { Encoding = Encoding.UTF8 };
            if (!string.IsNullOrEmpty(UserAccount.AuthenticationHeader))
                client.Headers.Add(UserAccount.AuthenticationHeader);
            return client;
        }

        public List<WeaveBasicObject> GetWBOs()
        {
            using (WebClient client = Client())
                return JsonConvert.DeserializeObject<List<WeaveBasicObject>>(client.DownloadString(CollectionUrl()));
        }

        public AudialsCloudResponse UpdateWBO(List<WeaveBasicObject> wboList)
        {
            using (WebClient client = Client())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                try
                {
                    return new AudialsCloudResponse { Succeeded = true, Message = client.UploadString(CollectionUrl(), JsonConvert.SerializeObject(wboList)) };
                }
                catch (WebException ex)
                {
                    return new AudialsCloudResponse { Succeeded = false, Message = ex.Message };
                }
            }
        }
    }

    public class CloudServer : LoopbackHttpServer
    {
        readonly Dictionary<string, Dictionary<string, WeaveBasicObject>> collections = new Dictionary<string, Dictionary<string, WeaveBasicObject>>();

        public string ServerUrl
        {
            get { return BaseUrl; }
        }

        protected override void Answer(HttpListenerContext context)
        {
            string key = context.Request.Url.AbsolutePath;
            Dictionary<string, WeaveBasicObject> records;
            lock (collections)
            {
                if (!collections.TryGetValue(key, out records))
                    collections[key] = records = new Dictionary<string, WeaveBasicObject>();
                if (context.Request.HttpMethod == "POST")
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    foreach (WeaveBasicObject wbo in JsonConvert.DeserializeObject<List<WeaveBasicObject>>(body))
                        records[wbo.id] = wbo;
                }
                byte[] answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(records.Values.ToList()));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
            }
        }
    }
}
