/*
 * Builds a billing-slip filter requiring an exact MeioDePagamento match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorMeioDePagamento : IFiltraBoletoCobrancaPorMeioDePagamento
{
    public string MeioDePagamento { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty leaves the payment method unrestricted by returning null instead of a
        // condition.
        if (string.IsNullOrEmpty(MeioDePagamento))
            return null;

        return e => e.MeioDePagamento == MeioDePagamento;
    }
}
