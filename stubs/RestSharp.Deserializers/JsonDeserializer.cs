// Stand-in for RestSharp.Deserializers.JsonDeserializer of the early RestSharp 106 releases: the
// served RestSharp 106.15.0 has the same deserializer as RestSharp.Serialization.Json.JsonDeserializer,
// and this name hands every call on to it.
namespace RestSharp.Deserializers
{
    public class JsonDeserializer : RestSharp.Serialization.Json.JsonDeserializer
    {
    }
}
