/*
 * Adds "Access-Control-Allow-Origin: *" to every response of the module it is called on.
 */
using Nancy;

namespace MeldeVel.Service.Servicos.Api;

public static class NancyExtensions
{
    public static void EnableCors(this NancyModule module)
    {
        module.After.AddItemToEndOfPipeline(x => x.Response.WithHeader("Access-Control-Allow-Origin", "*"));
    }
}
