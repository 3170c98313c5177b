// Stand-in for Nancy (a small module host on HttpListener): an answer: status, content type, headers and the writer of its body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Nancy
{
    public class Response
    {
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public string ContentType { get; set; } = "text/html";
        public IDictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
        public Action<Stream> Contents { get; set; } = _ => { };

        public static implicit operator Response(HttpStatusCode statusCode) => new Response { StatusCode = statusCode };

        public static implicit operator Response(int statusCode) => new Response { StatusCode = (HttpStatusCode)statusCode };

        public static implicit operator Response(string texto)
        {
            var bytes = Encoding.UTF8.GetBytes(texto ?? string.Empty);
            return new Response { ContentType = "text/plain; charset=utf-8", Contents = s => s.Write(bytes, 0, bytes.Length) };
        }
    }
}
