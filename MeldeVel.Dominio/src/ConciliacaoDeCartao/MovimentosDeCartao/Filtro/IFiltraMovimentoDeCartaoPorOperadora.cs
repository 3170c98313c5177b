/*
 * Extends the card-movement filter contract with a settable operator code as filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorOperadora : IFiltraMovimentoDeCartao
    {
        string Operadora { get; set; }
    }
}
