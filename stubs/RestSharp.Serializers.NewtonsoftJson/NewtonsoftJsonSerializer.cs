// Stand-in for the RestSharp.Serializers.NewtonsoftJson 106 package, which the registry does not
// serve at that version: UseNewtonsoftJson makes a RestSharp 106 client read and write JSON with
// Json.NET and the given settings.
using Newtonsoft.Json;
using RestSharp.Deserializers;
using RestSharp.Serialization;

namespace RestSharp.Serializers.NewtonsoftJson
{
    /// <summary>
    /// Json.NET as RestSharp's request serializer and response deserializer.
    /// </summary>
    public class JsonNetSerializer : IRestSerializer
    {
        readonly JsonSerializerSettings settings;

        public JsonNetSerializer(JsonSerializerSettings settings) => this.settings = settings ?? new JsonSerializerSettings();

        public string[] SupportedContentTypes { get; } =
        {
            "application/json", "text/json", "text/x-json", "text/javascript", "*+json"
        };

        public DataFormat DataFormat => DataFormat.Json;

        public string ContentType { get; set; } = "application/json";

        public string Serialize(object obj) => obj == null ? null : JsonConvert.SerializeObject(obj, settings);

        public string Serialize(Parameter parameter) => Serialize(parameter.Value);

        public T Deserialize<T>(IRestResponse response) =>
            string.IsNullOrEmpty(response.Content) ? default : JsonConvert.DeserializeObject<T>(response.Content, settings);
    }

    public static class RestClientExtensions
    {
        /// <summary>
        /// Uses Json.NET with these settings for every JSON body the client sends or reads.
        /// </summary>
        public static IRestClient UseNewtonsoftJson(this IRestClient client, JsonSerializerSettings settings) =>
            client.UseSerializer(() => new JsonNetSerializer(settings));
    }
}
