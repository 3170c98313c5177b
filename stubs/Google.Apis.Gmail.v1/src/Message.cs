// Stand-in for Google.Apis.Gmail.v1 (the Gmail API client, not served here): the message resource,
// with the raw RFC 2822 message in base64url.
using Google.Apis.Requests;
using Newtonsoft.Json;

namespace Google.Apis.Gmail.v1.Data
{
    public class Message : IDirectResponseSchema
    {
        [JsonProperty("raw")]
        public virtual string Raw { get; set; }

        public virtual string ETag { get; set; }
    }
}
