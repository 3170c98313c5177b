/*
 * Builds an inclusive date-range filter for SAP card receipts. UsarDataDaTransacao chooses whether
 * the range applies to the document date or to the card transaction date. Either bound can be
 * null, and with both null the method returns null so no restriction is applied. The flag and the
 * bounds are read through the instance, so they should be set before the query runs.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorDataDoDocumento : IFiltroComprovanteDeCartaoPorDataDoDocumento
{
    public bool UsarDataDaTransacao { get; set; }
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With UsarDataDaTransacao the card's transaction date is compared instead of the document date.
        if (UsarDataDaTransacao)
            return e => (DataDeInicio == null || e.DataTransacaoCartao >= DataDeInicio) && (DataDeTermino == null || e.DataTransacaoCartao <= DataDeTermino);

        // The bounds compare full DateTime values and do not cut them to the day, so any time part
        // of DataDeInicio or DataDeTermino counts.
        return e => (DataDeInicio == null || e.DataDoDocumento >= DataDeInicio) && (DataDeTermino == null || e.DataDoDocumento <= DataDeTermino);
    }
}
