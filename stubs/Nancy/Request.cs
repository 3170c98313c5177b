// Stand-in for Nancy (a small module host on HttpListener): an incoming request: method, address, query, headers and body.
using System.Collections.Generic;
using System.IO;

namespace Nancy
{
    public class Request
    {
        public Request(string method, Url url, Stream body, IDictionary<string, string> headers, DynamicDictionary query)
        {
            Method = method;
            Url = url;
            Body = body;
            Headers = headers;
            Query = query;
        }

        public string Method { get; }
        public Url Url { get; }
        public Stream Body { get; }
        public IDictionary<string, string> Headers { get; }
        public dynamic Query { get; }
    }
}
