/*
 * Builds the predicate that keeps payments whose CodigoBarras equals CodigoDeBarras.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorCodigoDeBarras : IFiltroPagamentoPorCodigoDeBarras
{
    public string CodigoDeBarras { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty barcode returns null, instead of a predicate that would match blank
        // barcodes.
        if (string.IsNullOrEmpty(CodigoDeBarras))
            return null;

        return e => e.CodigoBarras == CodigoDeBarras;
    }
}
