/*
 * Extends the card-movement filter contract with two settable flags, Aberto and Processado, as
 * filter inputs.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorStatus : IFiltraMovimentoDeCartao
    {
        bool Aberto { get; set; }

        bool Processado { get; set; }
    }
}
