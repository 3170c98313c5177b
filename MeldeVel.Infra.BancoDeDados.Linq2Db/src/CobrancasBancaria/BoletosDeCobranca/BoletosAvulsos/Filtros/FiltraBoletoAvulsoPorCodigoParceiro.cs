/*
 * Builds the partner filter for standalone slips as an exact ParceiroCodigo match, or null when no
 * code is given, so the filter then adds nothing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorCodigoParceiro : IFiltraBoletoAvulsoPorCodigoParceiro
{
    public string CodigoParceiro { get; set; }

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(CodigoParceiro))
            return null;

        return e => e.ParceiroCodigo == CodigoParceiro;
    }
}
