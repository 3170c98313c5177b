/*
 * Contract that reads every SAP transport type, optionally from a named database (bancoDeDados may
 * be null or omitted).
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodosOsTipoDeTransporteSap
    {
        List<TipoDeTransporteSap> ObterTodosPor(string? bancoDeDados = null);
    }
}
