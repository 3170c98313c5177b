// Stand-in for Nancy (a small module host on HttpListener): the HTTP status codes that the modules and the host answer with.
namespace Nancy
{
    public enum HttpStatusCode
    {
        OK = 200,
        Created = 201,
        BadRequest = 400,
        Unauthorized = 401,
        NotFound = 404,
        InternalServerError = 500
    }
}
