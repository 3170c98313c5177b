/*
 * Filter variant carrying a webhook-enabled boolean for its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorHabilitarWebHook : IFiltraContratoBancarioDePagamento
    {
        bool HabilitarWebHook { get; set; }
    }
}
