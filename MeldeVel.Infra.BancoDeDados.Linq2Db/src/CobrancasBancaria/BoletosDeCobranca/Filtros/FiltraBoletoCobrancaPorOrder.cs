/*
 * Carries a sort type for billing-slip searches. As a filter it always yields null, so combining
 * it adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorOrder : IFiltraBoletoCobrancaPorOrder
{
    public TipoOrdenacaoEnum TipoOrdenacao { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // The repository sorts by this value; it adds no condition.
        return null;
    }
}
