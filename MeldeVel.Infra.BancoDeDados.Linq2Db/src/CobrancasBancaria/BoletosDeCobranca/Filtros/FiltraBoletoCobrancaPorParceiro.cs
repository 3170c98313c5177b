/*
 * Builds a billing-slip filter on an exact ParceiroCodigo, returning null when no partner code is
 * given.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorParceiro : IFiltraBoletoCobrancaPorParceiro
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(ParceiroCodigo))
            return null;

        return e => e.ParceiroCodigo == ParceiroCodigo;
    }
}
