// Stand-in for Nancy (a small module host on HttpListener): sets the request's user, from the configuration, before any other hook of the module.
namespace Nancy.Authentication.Stateless
{
    public static class StatelessAuthentication
    {
        public static void Enable(NancyModule module, StatelessAuthenticationConfiguration configuration)
        {
            module.Before.AddItemToStartOfPipeline(context =>
            {
                context.CurrentUser = configuration.GetUserIdentity(context);
                return null;
            });
        }
    }
}
