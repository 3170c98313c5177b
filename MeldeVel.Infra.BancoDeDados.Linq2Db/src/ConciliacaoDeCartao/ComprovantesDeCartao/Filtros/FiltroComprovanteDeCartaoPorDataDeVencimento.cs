/*
 * Builds a filter on the due date (DataDeVencimento) of SAP card receipts. Both bounds are
 * inclusive and either one can be left out. With neither bound set it returns null, so the receipt
 * query adds no Where for it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorDataDeVencimento : IFiltroComprovanteDeCartaoPorDataDeVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Each "bound == null ||" clause turns its own side off. For example, with only
        // DataDeTermino set the first clause is true, so a row passes when its DataDeVencimento is
        // on or before DataDeTermino.
        return e => (DataDeInicio == null || e.DataDeVencimento >= DataDeInicio) && (DataDeTermino == null || e.DataDeVencimento <= DataDeTermino);
    }
}
