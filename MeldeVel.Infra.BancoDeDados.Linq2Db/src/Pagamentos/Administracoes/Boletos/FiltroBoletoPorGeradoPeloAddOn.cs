using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorGeradoPeloAddOn : FiltroBoleto, IFiltroBoletoPorGeradoPeloAddOn
{
    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The slips the add-on generated are the ones with its payment row, which always carries a
        // situation (BoletoSituacao has no 0).
        return e => e.SituacaoDoBoleto != 0;
    }
}
