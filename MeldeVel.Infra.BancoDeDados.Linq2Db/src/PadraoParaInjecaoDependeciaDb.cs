/*
 * Keeps a static service provider that any object can resolve required services from through
 * ResolveParaDb; ServiceProvider must be assigned before the first call.
 */
using Microsoft.Extensions.DependencyInjection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db;

public static class PadraoParaInjecaoDependeciaDb
{
    public static IServiceProvider ServiceProvider { get; set; }
    public static IServiceCollection ServiceCollection { get; set; }


    public static T ResolveParaDb<T>(this object obj) where T : class
    {
        return ServiceProvider.GetRequiredService<T>();
    }
}
