/*
 * Due-date range filter; the service fills its bounds from DataVencimentoDe and DataVencimentoAte,
 * either of which may be null.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorVencimento : IFiltraTransferenciaParaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
