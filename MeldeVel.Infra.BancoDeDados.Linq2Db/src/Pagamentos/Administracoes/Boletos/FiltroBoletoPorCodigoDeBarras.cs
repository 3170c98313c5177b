/*
 * Builds the predicate that keeps slips whose CodigoBarras equals CodigoDeBarras.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorCodigoDeBarras : FiltroBoleto, IFiltroBoletoPorCodigoDeBarras
{
    public string CodigoDeBarras { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty barcode yields no expression at all, rather than one that matches empty
        // barcodes.
        if (string.IsNullOrEmpty(CodigoDeBarras))
            return null;

        return e => e.CodigoBarras == CodigoDeBarras;
    }
}
