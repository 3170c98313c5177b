/*
 * Adds a nullable start and end date to the payment order return filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros
{
    public interface IFiltraRetornoDeOrdemDePagamentoPorData : IFiltraRetornoDeOrdemDePagamento
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
