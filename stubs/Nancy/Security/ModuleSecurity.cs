// Stand-in for Nancy (a small module host on HttpListener): a module whose routes answer 401 unless the request has an authenticated user.
namespace Nancy.Security
{
    public static class ModuleSecurity
    {
        public static void RequiresAuthentication(this NancyModule module)
        {
            module.Before.AddItemToEndOfPipeline(context =>
                context.CurrentUser?.Identity?.IsAuthenticated == true ? null : new Response { StatusCode = HttpStatusCode.Unauthorized });
        }
    }
}
