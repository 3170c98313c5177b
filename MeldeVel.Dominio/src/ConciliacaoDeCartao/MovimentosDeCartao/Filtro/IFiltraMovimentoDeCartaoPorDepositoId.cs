/*
 * Extends the card-movement filter contract with a settable list of deposit ids as filter input.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorDepositoId : IFiltraMovimentoDeCartao
    {
        List<int> DepositosIds { get; set; }
    }
}
