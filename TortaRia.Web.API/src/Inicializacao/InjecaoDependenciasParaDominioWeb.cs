/*
 * Registers the licence-checking services with scoped lifetime, so each dependency-injection scope
 * gets its own instances. The public extension method only delegates to the private one.
 */
using TortaRia.Web.API.Inicializacao.Licenciamento;
using MeldeVel.Dominio.Licenciamentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Inicializacao;

public static class InjecaoDependenciasParaDominioWeb
{
    public static void AdicionarBindingsScopedParaDominioWeb(this IServiceCollection serviceCollection)
    {
        AdicionarScopedParaServicosLocais(serviceCollection);
    }

    private static void AdicionarScopedParaServicosLocais(IServiceCollection serviceCollection)
    {
        // licenciamento
        serviceCollection.AddScoped<LicenseCheckService>()
            .AddScoped<IValidadorDeLicenca, ValidadorDeLicenca>();
    }
}
