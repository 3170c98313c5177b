// Stand-in for Nancy (a small module host on HttpListener): adds a header to an answer.
namespace Nancy
{
    public static class ResponseExtensions
    {
        public static Response WithHeader(this Response response, string header, string value)
        {
            response.Headers[header] = value;
            return response;
        }
    }
}
