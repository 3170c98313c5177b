// Stand-in for Nancy (a small module host on HttpListener): an answer whose body is a model in JSON.
namespace Nancy.Responses
{
    public class JsonResponse : Response
    {
        public JsonResponse(object model, ISerializer serializer, INancyEnvironment environment)
        {
            ContentType = "application/json; charset=utf-8";
            Contents = stream => serializer.Serialize(ContentType, model, stream);
        }
    }

    public class JsonResponse<TModel> : JsonResponse
    {
        public JsonResponse(TModel model, ISerializer serializer, INancyEnvironment environment)
            : base(model, serializer, environment)
        {
        }
    }
}
