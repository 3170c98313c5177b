/*
 * Extends the card-movement filter contract with a settable list of LancamentoContabilTaxa ids as
 * filter input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    using System.Collections.Generic;

    public interface IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa : IFiltraMovimentoDeCartao
    {
        List<int> LancamentoContabilTaxaIds { get; set; }

    }
}
