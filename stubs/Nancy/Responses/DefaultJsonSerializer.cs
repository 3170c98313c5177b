// Stand-in for Nancy (a small module host on HttpListener): the JSON serialiser, handed on to Newtonsoft.Json (camel-case names).
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Nancy.Responses
{
    public class DefaultJsonSerializer : ISerializer
    {
        private static readonly JsonSerializerSettings Configuracao = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public DefaultJsonSerializer(INancyEnvironment environment)
        {
        }

        public void Serialize<TModel>(string contentType, TModel model, Stream outputStream)
        {
            var bytes = new UTF8Encoding(false).GetBytes(JsonConvert.SerializeObject(model, Configuracao));
            outputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
