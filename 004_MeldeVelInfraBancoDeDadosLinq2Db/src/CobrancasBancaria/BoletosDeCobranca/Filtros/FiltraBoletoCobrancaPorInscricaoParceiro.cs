using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorInscricaoParceiro : IFiltraBoletoCobrancaPorInscricaoParceiro
{
    public string InscricaoParceiro { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(InscricaoParceiro))
            return null;

        return e => e.InscricaoParceiro == InscricaoParceiro;
    }
}
