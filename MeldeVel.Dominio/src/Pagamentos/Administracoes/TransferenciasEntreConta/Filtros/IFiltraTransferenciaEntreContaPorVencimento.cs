/*
 * Due-date range criterion; the service copies DataVencimentoDe and DataVencimentoAte into it, and
 * either may be null.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorVencimento : IFiltraTransferenciaEntreConta
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
