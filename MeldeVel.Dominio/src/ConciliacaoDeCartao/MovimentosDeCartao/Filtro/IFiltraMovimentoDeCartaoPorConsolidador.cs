/*
 * Extends the card-movement filter contract with a settable consolidator code as filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorConsolidador : IFiltraMovimentoDeCartao
    {
        string ConsolidadorCodigo { get; set; }
    }
}
