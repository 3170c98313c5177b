/*
 * Creates a new ServiceLiteDbRepositorio on each call, passing null, and returns its ObterPorId
 * result.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;

namespace TortaRia.Web.API.Inicializacao;

public static class TodosOsLiteDbInfra
{
    public static Service ObterServico(string id)
    {
        var repositorio = new ServiceLiteDbRepositorio(null);
        return repositorio.ObterPorId(id);
    }
}
