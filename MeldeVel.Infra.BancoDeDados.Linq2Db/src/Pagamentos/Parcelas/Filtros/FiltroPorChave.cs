/*
 * Selects one instalment by its key, where the internal number, the instalment number and the
 * document type must all match. The enum is turned into its int code before the lambda, so the
 * comparison is between ints.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorChave : IFiltroPorChave
{
    public int NumeroInterno { get; set; }
    public int NumeroDaParcela { get; set; }
    public TiposDeDocumentosDaParcelaEnum TipoDeDocumento { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var codigoDoTipo = (int)TipoDeDocumento;
        return e => e.NumeroInterno == NumeroInterno && e.NumeroDaParcela == NumeroDaParcela && e.CodigoDoTipoDeDocumento == codigoDoTipo;
    }
}
