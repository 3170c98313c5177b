/*
 * Extends the card-movement filter contract with a settable list of contract ids as filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    using System.Collections.Generic;

    public interface IFiltraMovimentoDeCartaoPorContrato : IFiltraMovimentoDeCartao
    {
        List<int> ContratoIds { get; set; }
    }
}
