/*
 * Extends the card-movement filter contract with a settable list of integer movement types as
 * filter input.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public interface IFiltraMovimentoDeCartaoPorTipoDeMovimento : IFiltraMovimentoDeCartao
    {
        List<int> TipoDeMovimentos { get; set; }
    }
}
