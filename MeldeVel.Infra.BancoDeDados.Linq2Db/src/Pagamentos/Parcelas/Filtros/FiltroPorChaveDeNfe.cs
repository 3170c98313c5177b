/*
 * Keeps instalments whose ChaveDeAcesso equals ChaveDaNfe. Null or empty returns null, but a
 * string of only spaces still becomes a condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorChaveDeNfe : IFiltroPorChaveDeNfe
{
    public string ChaveDaNfe { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(ChaveDaNfe))
            return null;

        return e => e.ChaveDeAcesso == ChaveDaNfe;
    }
}
