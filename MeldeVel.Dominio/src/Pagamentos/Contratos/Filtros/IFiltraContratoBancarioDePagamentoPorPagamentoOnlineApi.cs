/*
 * Filter variant carrying a boolean for the online payment API setting.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorPagamentoOnlineApi : IFiltraContratoBancarioDePagamento
    {
        bool PagamentoOnlineApi { get; set; }
    }
}
