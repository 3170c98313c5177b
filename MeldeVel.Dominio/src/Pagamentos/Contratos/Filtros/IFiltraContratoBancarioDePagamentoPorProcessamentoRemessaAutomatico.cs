/*
 * Filter variant carrying the EnvioApiGeracaoRemessaServico boolean for its predicate to compare.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico : IFiltraContratoBancarioDePagamento
    {
        bool EnvioApiGeracaoRemessaServico { get; set; }
    }
}
