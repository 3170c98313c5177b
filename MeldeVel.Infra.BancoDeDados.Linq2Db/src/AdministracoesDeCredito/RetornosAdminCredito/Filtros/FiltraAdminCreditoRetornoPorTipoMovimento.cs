/*
 * Builds an always-applied filter of retornos by movement type. A TipoMovimento left at 0 still
 * produces a condition, matching only TipoMovimentoId 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros;

public class FiltraAdminCreditoRetornoPorTipoMovimento : IFiltraAdminCreditoRetornoPorTipoMovimento
{
    public int TipoMovimento { get; set; }

    public Expression<Func<AdminCreditoRetorno, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.TipoMovimentoId == TipoMovimento;
    }
}
