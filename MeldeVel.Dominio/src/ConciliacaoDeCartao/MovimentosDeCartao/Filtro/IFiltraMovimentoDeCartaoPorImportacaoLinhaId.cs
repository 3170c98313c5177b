/*
 * Extends the card-movement filter contract with a settable list of import line ids as filter
 * input.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    using System.Collections.Generic;

    public interface IFiltraMovimentoDeCartaoPorImportacaoLinhaId : IFiltraMovimentoDeCartao
    {
        List<int> ImportacaoLinhaIds { get; set; }
    }
}
