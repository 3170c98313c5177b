using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao : IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao
{
    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // A renegotiation's slip is stored with BoletoRenegociacaoAlternativa set when it is made.
        return e => !e.BoletoRenegociacaoAlternativa;
    }
}
