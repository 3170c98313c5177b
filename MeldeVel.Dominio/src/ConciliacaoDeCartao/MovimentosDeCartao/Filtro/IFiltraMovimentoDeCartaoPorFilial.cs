/*
 * Extends the card-movement filter contract with a settable list of branch ids as filter input.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorFilial : IFiltraMovimentoDeCartao
    {
        List<int> FilialIds { get; set; }
    }
}
