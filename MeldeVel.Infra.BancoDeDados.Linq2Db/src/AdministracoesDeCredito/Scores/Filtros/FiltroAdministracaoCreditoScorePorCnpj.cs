/*
 * Builds an optional filter of credit consultations by the partner document (ParceiroDocumento).
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorCnpj : IFiltroAdministracaoCreditoScorePorCnpj
{
    public string CpfCnpj { get; set; }

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // The value is compared exactly as given, with no formatting removed. An empty or null
        // value means no filter.
        if (string.IsNullOrEmpty(CpfCnpj))
            return null;

        return c => c.ParceiroDocumento == CpfCnpj;
    }
}
