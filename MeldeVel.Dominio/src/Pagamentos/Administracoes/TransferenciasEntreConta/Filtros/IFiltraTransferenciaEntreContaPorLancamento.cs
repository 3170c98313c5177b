/*
 * Posting-date range criterion; the service copies DataLancamentoDe and DataLancamentoAte into it,
 * and either bound may be null.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorLancamento : IFiltraTransferenciaEntreConta
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
