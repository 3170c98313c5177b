/*
 * Builds a billing-slip filter on the partner's registration number, compared without punctuation
 * on either side.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorInscricaoParceiro : IFiltraBoletoCobrancaPorInscricaoParceiro
{
    public string InscricaoParceiro { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(InscricaoParceiro))
            return null;

        // The slip keeps the document with its mask; both sides are compared in digits.
        var inscricao = InscricaoParceiro.RemovaSimbolos();
        // On the stored side, only dots, slashes and hyphens are removed inside the query, so a
        // stored '1.2/3-4' is compared as '1234'.
        return e => e.InscricaoParceiro.Replace(".", "").Replace("/", "").Replace("-", "") == inscricao;
    }
}
