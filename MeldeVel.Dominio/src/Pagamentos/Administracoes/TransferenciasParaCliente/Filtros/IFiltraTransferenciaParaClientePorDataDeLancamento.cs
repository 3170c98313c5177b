/*
 * Posting-date range filter; the service fills both bounds from DataLancamentoDe and
 * DataLancamentoAte, either of which may be null.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorDataDeLancamento : IFiltraTransferenciaParaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
