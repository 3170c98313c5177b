/*
 * Keeps instalments whose GrupoParceiro equals CodigoGrupo. The condition is always returned, so
 * an unset code still compares with 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorGrupoParceiro : IFiltroPorGrupoParceiro
{
    public int CodigoGrupo { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.GrupoParceiro == CodigoGrupo;
    }
}
