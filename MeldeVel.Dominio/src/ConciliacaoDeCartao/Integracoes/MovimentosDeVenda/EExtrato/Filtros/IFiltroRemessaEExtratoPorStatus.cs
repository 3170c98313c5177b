/*
 * Extends IFiltroRemessaEExtrato with a nullable status, so a filter can carry one status or none.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros
{
    public interface IFiltroRemessaEExtratoPorStatus : IFiltroRemessaEExtrato
    {
        RemessaVendaCartaoStatusEnum? StatusEnum { get; set; }
    }
}
