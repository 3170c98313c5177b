/*
 * Adds an optional date range to a payment order filter.
 */
namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros
{
    public interface IFiltraOrdemDePagamentoPorData : IFiltraOrdemDePagamento
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
