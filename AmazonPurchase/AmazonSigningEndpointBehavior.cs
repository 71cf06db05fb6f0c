/*
 * Adds three security SOAP headers to each outgoing call of a WCF client endpoint. Attaching the
 * behavior to the endpoint makes ApplyClientBehavior register the same instance as a message
 * inspector, and WCF then calls BeforeSendRequest for each request on that client. The key id and
 * secret passed to the constructor are fixed for the life of the instance. Replies are left
 * unchanged.
 */
using System;
using System.Security.Cryptography;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;

namespace AmazonPurchase
{
    /// <summary>
    /// Signs every request to the catalogue service: the key id, a UTC time stamp and
    /// Base64(HMAC-SHA256(secret, operation + time stamp)) go into three SOAP headers.
    /// </summary>
    public class AmazonSigningEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        public const string SecurityNamespace = "http://security.amazonaws.com/doc/2007-01-01/";

        private readonly string accessKeyId;
        private readonly string secretKey;

        public AmazonSigningEndpointBehavior(string accessKeyId, string secretKey)
        {
            this.accessKeyId = accessKeyId;
            this.secretKey = secretKey;
        }

        public static string Sign(string secretKey, string operation, string timestamp)
        {
            // Both the secret and the signed text are UTF-8 encoded, and the HMAC object is
            // disposed once the hash is taken.
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(operation + timestamp)));
        }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            string operation = request.Headers.Action.Substring(request.Headers.Action.LastIndexOf('/') + 1);
            // The time stamp uses UtcNow, and the same string is both sent as a header and signed.
            string timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            request.Headers.Add(MessageHeader.CreateHeader("AWSAccessKeyId", SecurityNamespace, accessKeyId));
            request.Headers.Add(MessageHeader.CreateHeader("Timestamp", SecurityNamespace, timestamp));
            request.Headers.Add(MessageHeader.CreateHeader("Signature", SecurityNamespace, Sign(secretKey, operation, timestamp)));
            // There is no state to carry over, so AfterReceiveReply gets null as its correlation
            // state.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Without this registration BeforeSendRequest is never called and requests go out
            // unsigned.
            clientRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
