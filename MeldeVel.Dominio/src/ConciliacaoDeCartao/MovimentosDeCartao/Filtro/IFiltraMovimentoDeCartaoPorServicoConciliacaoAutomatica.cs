/*
 * Extends the card-movement filter contract with a ProcessoConciliacaoServicoEnum value, the enum
 * declared beside the movement service.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica : IFiltraMovimentoDeCartao
    {
        ProcessoConciliacaoServicoEnum ProcessoConciliacaoServicoEnum { get; set; }
    }
}
