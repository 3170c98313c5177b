// Stand-in for Nancy (a small module host on HttpListener): one request, its answer and the user the authentication found.
using System.Security.Claims;

namespace Nancy
{
    public class NancyContext
    {
        public Request Request { get; set; }
        public Response Response { get; set; }
        public INancyEnvironment Environment { get; set; }
        public ClaimsPrincipal CurrentUser { get; set; }
    }
}
