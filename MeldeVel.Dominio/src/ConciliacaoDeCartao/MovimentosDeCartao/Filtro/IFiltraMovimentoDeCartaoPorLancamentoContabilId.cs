/*
 * Extends the card-movement filter contract with a settable list of LancamentoContabil ids as
 * filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    using System.Collections.Generic;

    public interface IFiltraMovimentoDeCartaoPorLancamentoContabilId : IFiltraMovimentoDeCartao
    {
        List<int> LancamentoContabilIds { get; set; }
    }
}
