/*
 * Builds a billing-slip filter on an exact Projeto match, or null when no project is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorProjeto : IFiltraBoletoCobrancaPorProjeto
{
    public string Projeto { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(Projeto))
            return null;

        return e => e.Projeto == Projeto;
    }
}
