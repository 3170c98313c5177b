/*
 * Builds a predicate that matches CodigoParceiro exactly against ParceiroId, or returns null when
 * ParceiroId is null or empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;

public class FiltraRenegociacaoPorParceiroId : IFiltraRenegociacaoPorParceiroId
{
    public string ParceiroId { get; set; }

    public Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(ParceiroId))
            return null;

        // No trimming is done, so any spaces in ParceiroId take part in the comparison.
        return e => e.CodigoParceiro == ParceiroId;
    }
}
