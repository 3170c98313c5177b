/*
 * Builds the payment-form filter for standalone slips as an exact FormaDePagamento match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorFormaDePagamento : IFiltraBoletoAvulsoPorFormaDePagamento
{
    public string FormaDePagamento { get; set; }

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty means no choice was made, so null is returned and the filter is dropped.
        if (string.IsNullOrEmpty(FormaDePagamento))
            return null;

        return e => e.FormaDePagamento == FormaDePagamento;
    }
}
