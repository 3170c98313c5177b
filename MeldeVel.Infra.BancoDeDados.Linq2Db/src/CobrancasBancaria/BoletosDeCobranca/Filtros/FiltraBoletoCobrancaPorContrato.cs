/*
 * Builds a billing-slip filter for one contract. It always returns a condition, so an unset
 * ContratoId of 0 matches only slips with contract 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorContrato : IFiltraBoletoCobrancaPorContrato
{
    public int ContratoId { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.ContratoId == ContratoId;
    }
}
