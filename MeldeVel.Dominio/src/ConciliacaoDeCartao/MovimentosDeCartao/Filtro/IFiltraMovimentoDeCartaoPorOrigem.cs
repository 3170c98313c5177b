/*
 * Extends the card-movement filter contract with a settable integer Origem as filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorOrigem : IFiltraMovimentoDeCartao
    {
        int Origem { get; set; }
    }
}
