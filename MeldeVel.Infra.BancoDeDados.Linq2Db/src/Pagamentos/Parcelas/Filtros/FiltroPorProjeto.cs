/*
 * Keeps instalments whose Projeto equals the given project code. Null or empty returns null, so
 * every project passes.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorProjeto : IFiltroPorProjeto
{
    public string Projeto { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(Projeto))
            return null;

        return e => e.Projeto == Projeto;
    }
}
