// REPLACEMENT for the Json.Net package, which the package registry does not serve. It holds only
// what XPanel calls and hands the work on to Newtonsoft.Json.
namespace Json.Net
{
    public static class JsonNet
    {
        public static string Serialize(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj);

        public static T Deserialize<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}
