// The "ECommerce" service reference of the catalogue web service: the client proxy and the message
// types of the two operations the plug-in uses (ItemSearch, ItemLookup), in the form a generated
// proxy has them.
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace AmazonPurchase.ECommerce
{
    /// <summary>
    /// Every XmlType, XmlRoot and MessageBodyMember below uses this namespace, so changing it moves
    /// every body element to the new namespace.
    /// </summary>
    internal static class ECommerceNamespace
    {
        public const string Value = "http://webservices.amazon.com/AWSECommerceService/2011-08-01";
    }

    /// <summary>
    /// The client below is built from an explicit binding and address, so this configuration name
    /// is not needed to create it.
    /// </summary>
    [ServiceContract(Namespace = ECommerceNamespace.Value, ConfigurationName = "ECommerce.AWSECommerceServicePortType")]
    public interface AWSECommerceServicePortType
    {
        /// <summary>
        /// Begin and End form one asynchronous ItemSearch operation; the signing behavior cuts this
        /// Action after its last slash, giving "ItemSearch".
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://soap.amazon.com/ItemSearch", ReplyAction = "*")]
        [XmlSerializerFormat]
        IAsyncResult BeginItemSearch(ItemSearchRequest1 request, AsyncCallback callback, object asyncState);

        /// <summary>
        /// This method has no OperationContract of its own; WCF pairs it with BeginItemSearch by
        /// its name.
        /// </summary>
        ItemSearchResponse1 EndItemSearch(IAsyncResult result);

        /// <summary>
        /// This operation is synchronous, and its Action gives the signed operation name
        /// "ItemLookup".
        /// </summary>
        [OperationContract(Action = "http://soap.amazon.com/ItemLookup", ReplyAction = "*")]
        [XmlSerializerFormat]
        ItemLookupResponse1 ItemLookup(ItemLookupRequest1 request);
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    [XmlRoot(Namespace = ECommerceNamespace.Value)]
    public class ItemSearch
    {
        public string AWSAccessKeyId;
        public string AssociateTag;
        /// <summary>
        /// XmlElement on an array writes one Request element for each entry, with no wrapping
        /// element.
        /// </summary>
        [XmlElement("Request")]
        public ItemSearchRequest[] Request;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class ItemSearchRequest
    {
        public string Keywords;
        public string ItemPage;
        public string MerchantId;
        [XmlElement("RelationshipType")]
        public string[] RelationshipType;
        [XmlElement("ResponseGroup")]
        public string[] ResponseGroup;
        public string SearchIndex;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    [XmlRoot(Namespace = ECommerceNamespace.Value)]
    public class ItemSearchResponse
    {
        [XmlElement("Items")]
        public Items[] Items;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    [XmlRoot(Namespace = ECommerceNamespace.Value)]
    public class ItemLookup
    {
        public string AWSAccessKeyId;
        public string AssociateTag;
        [XmlElement("Request")]
        public ItemLookupRequest[] Request;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class ItemLookupRequest
    {
        /// <summary>
        /// The enum is written by member name, so ASIN is sent as the text "ASIN".
        /// </summary>
        public ItemLookupRequestIdType IdType;
        [XmlElement("ItemId")]
        public string[] ItemId;
        [XmlElement("RelationshipType")]
        public string[] RelationshipType;
        [XmlElement("ResponseGroup")]
        public string[] ResponseGroup;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public enum ItemLookupRequestIdType
    {
        ASIN,
        UPC,
        SKU,
        EAN,
        ISBN
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    [XmlRoot(Namespace = ECommerceNamespace.Value)]
    public class ItemLookupResponse
    {
        [XmlElement("Items")]
        public Items[] Items;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class Items
    {
        /// <summary>
        /// Both counts arrive as strings, and callers have to parse them.
        /// </summary>
        public string TotalResults;
        public string TotalPages;
        [XmlElement("Item")]
        public Item[] Item;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class Item
    {
        public string ASIN;
        public string DetailPageURL;
        public ItemAttributes ItemAttributes;
        public OfferSummary OfferSummary;
        [XmlElement("RelatedItems")]
        public RelatedItems[] RelatedItems;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class ItemAttributes
    {
        [XmlElement("Creator")]
        public Creator[] Creator;
        public string ProductTypeName;
        public string Title;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class Creator
    {
        /// <summary>
        /// In &lt;Creator Role="R"&gt;N&lt;/Creator&gt;, Role receives "R" from the attribute and
        /// Value receives "N" from the element text.
        /// </summary>
        [XmlAttribute]
        public string Role;
        [XmlText]
        public string Value;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class OfferSummary
    {
        public Price LowestNewPrice;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class Price
    {
        public string Amount;
        public string CurrencyCode;
        public string FormattedPrice;
    }

    [XmlType(Namespace = ECommerceNamespace.Value)]
    public class RelatedItems
    {
        public string RelationshipType;
        public string RelatedItemCount;
    }

    /// <summary>
    /// IsWrapped = false puts the ItemSearch element directly in the SOAP body, with no wrapper
    /// element around it.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class ItemSearchRequest1
    {
        [MessageBodyMember(Namespace = ECommerceNamespace.Value, Order = 0)]
        public ItemSearch ItemSearch;

        /// <summary>
        /// An instance made with this constructor has a null ItemSearch until the field is set.
        /// </summary>
        public ItemSearchRequest1()
        {
        }

        public ItemSearchRequest1(ItemSearch ItemSearch)
        {
            this.ItemSearch = ItemSearch;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class ItemSearchResponse1
    {
        [MessageBodyMember(Namespace = ECommerceNamespace.Value, Order = 0)]
        public ItemSearchResponse ItemSearchResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class ItemLookupRequest1
    {
        [MessageBodyMember(Namespace = ECommerceNamespace.Value, Order = 0)]
        public ItemLookup ItemLookup;

        public ItemLookupRequest1()
        {
        }

        public ItemLookupRequest1(ItemLookup ItemLookup)
        {
            this.ItemLookup = ItemLookup;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class ItemLookupResponse1
    {
        [MessageBodyMember(Namespace = ECommerceNamespace.Value, Order = 0)]
        public ItemLookupResponse ItemLookupResponse;
    }

    /// <summary>
    /// Carries the results array that OnEndItemSearch returns, along with any error or cancellation
    /// from the call.
    /// </summary>
    public class ItemSearchCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public ItemSearchCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ItemSearchResponse Result
        {
            get
            {
                // Throws when the call failed or was cancelled, so callers must check Error or
                // Cancelled before they read Result.
                RaiseExceptionIfNecessary();
                // Element 0 is the unwrapped response that OnEndItemSearch put there.
                return (ItemSearchResponse)results[0];
            }
        }
    }

    public class AWSECommerceServicePortTypeClient : ClientBase<AWSECommerceServicePortType>, AWSECommerceServicePortType
    {
        /// <summary>
        /// These three delegates are created together on the first ItemSearchAsync call and reused
        /// for later calls.
        /// </summary>
        private BeginOperationDelegate onBeginItemSearchDelegate;
        private EndOperationDelegate onEndItemSearchDelegate;
        private System.Threading.SendOrPostCallback onItemSearchCompletedDelegate;

        /// <summary>
        /// The binding and address are supplied here, so no endpoint has to come from
        /// configuration.
        /// </summary>
        public AWSECommerceServicePortTypeClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Raised only for calls started with ItemSearchAsync, through OnItemSearchCompleted.
        /// </summary>
        public event EventHandler<ItemSearchCompletedEventArgs> ItemSearchCompleted;

        IAsyncResult AWSECommerceServicePortType.BeginItemSearch(ItemSearchRequest1 request, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginItemSearch(request, callback, asyncState);
        }

        ItemSearchResponse1 AWSECommerceServicePortType.EndItemSearch(IAsyncResult result)
        {
            return Channel.EndItemSearch(result);
        }

        private IAsyncResult OnBeginItemSearch(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // inValues is the one-element array that ItemSearchAsync passes to InvokeAsync.
            return ((AWSECommerceServicePortType)this).BeginItemSearch(new ItemSearchRequest1((ItemSearch)inValues[0]), callback, asyncState);
        }

        private object[] OnEndItemSearch(IAsyncResult result)
        {
            // Unwraps the message contract to its body, the value that
            // ItemSearchCompletedEventArgs.Result reads at index 0.
            return new object[] { ((AWSECommerceServicePortType)this).EndItemSearch(result).ItemSearchResponse };
        }

        private void OnItemSearchCompleted(object state)
        {
            // With no subscriber the outcome is dropped, including any error.
            if (ItemSearchCompleted != null)
            {
                // ClientBase.InvokeAsync passes this state, which holds the results, the error,
                // the cancellation flag and the caller's user state.
                InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                ItemSearchCompleted(this, new ItemSearchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ItemSearchAsync(ItemSearch ItemSearch, object userState = null)
        {
            if (onBeginItemSearchDelegate == null)
            {
                onBeginItemSearchDelegate = new BeginOperationDelegate(OnBeginItemSearch);
                onEndItemSearchDelegate = new EndOperationDelegate(OnEndItemSearch);
                onItemSearchCompletedDelegate = new System.Threading.SendOrPostCallback(OnItemSearchCompleted);
            }
            // InvokeAsync calls the begin delegate with the array, then the end delegate when the
            // reply arrives, and last the completion callback.
            InvokeAsync(onBeginItemSearchDelegate, new object[] { ItemSearch }, onEndItemSearchDelegate, onItemSearchCompletedDelegate, userState);
        }

        ItemLookupResponse1 AWSECommerceServicePortType.ItemLookup(ItemLookupRequest1 request)
        {
            return Channel.ItemLookup(request);
        }

        /// <summary>
        /// Blocks until the reply arrives. It wraps the argument in a message contract and returns
        /// only the body.
        /// </summary>
        public ItemLookupResponse ItemLookup(ItemLookup ItemLookup)
        {
            return ((AWSECommerceServicePortType)this).ItemLookup(new ItemLookupRequest1(ItemLookup)).ItemLookupResponse;
        }
    }
}
