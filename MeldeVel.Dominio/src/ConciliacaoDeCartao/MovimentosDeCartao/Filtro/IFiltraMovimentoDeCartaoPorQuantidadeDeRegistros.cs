/*
 * Extends the card-movement filter contract with a settable integer QuantidadeDeRegistros as
 * filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorQuantidadeDeRegistros : IFiltraMovimentoDeCartao
    {
        int QuantidadeDeRegistros { get; set; }
    }
}
