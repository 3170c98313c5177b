/*
 * Date range filter over transfers, taking nullable start and end dates in the same shape as the
 * posting-date filter.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorDataPagamento : IFiltraTransferenciaParaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
