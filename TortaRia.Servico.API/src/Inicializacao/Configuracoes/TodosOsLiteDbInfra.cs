/*
 * Loads a Service by id through a newly created ServiceLiteDbRepositorio on every call.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;

namespace TortaRia.Servico.API.Inicializacao.Configuracoes;

public static class TodosOsLiteDbInfra
{
    public static Service ObterServico(string id)
    {
        var repository = new ServiceLiteDbRepositorio();
        return repository.ObterPorId(id);
    }
}
