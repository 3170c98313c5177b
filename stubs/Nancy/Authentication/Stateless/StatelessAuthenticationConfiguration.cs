// Stand-in for Nancy (a small module host on HttpListener): the function that finds the user of a request.
using System;
using System.Security.Claims;

namespace Nancy.Authentication.Stateless
{
    public class StatelessAuthenticationConfiguration
    {
        public StatelessAuthenticationConfiguration(Func<NancyContext, ClaimsPrincipal> getUserIdentity)
        {
            GetUserIdentity = getUserIdentity;
        }

        public Func<NancyContext, ClaimsPrincipal> GetUserIdentity { get; }
    }
}
