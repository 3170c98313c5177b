// Stand-in for Nancy (a small module host on HttpListener): answers built by the module's formatter.
using Nancy.Responses;

namespace Nancy
{
    public static class FormatterExtensions
    {
        public static Response AsJson<TModel>(this IResponseFormatter formatter, TModel model, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            var environment = formatter.Context.Environment;
            return new JsonResponse<TModel>(model, new DefaultJsonSerializer(environment), environment) { StatusCode = statusCode };
        }
    }
}
