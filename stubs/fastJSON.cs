// Stand-in for the fastJSON library (not served here): JSON.Instance.ToJSON / ToObject, handed on
// to Newtonsoft.Json.
namespace fastJSON
{
    public class JSON
    {
        public static readonly JSON Instance = new JSON();

        public string ToJSON(object obj, bool enableSerializerExtensions)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }

        public T ToObject<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
