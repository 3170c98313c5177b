/*
 * Builds an optional filter of retornos by file date (DataArquivo), with either end of the range
 * left open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros;

public class FiltraAdminCreditoRetornoPorData : IFiltraAdminCreditoRetornoPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<AdminCreditoRetorno, bool>> ObterExpressaoParaFiltro()
    {
        // With no bound it returns null and adds nothing to the AND chain that the repository
        // builds.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataArquivo >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataArquivo <= DataDeTermino;

        // Both ends are inclusive and compare full timestamps. An end of 10 May 00:00 therefore
        // excludes a file dated 10 May 09:00.
        return c => c.DataArquivo >= DataDeInicio && c.DataArquivo <= DataDeTermino;
    }
}
