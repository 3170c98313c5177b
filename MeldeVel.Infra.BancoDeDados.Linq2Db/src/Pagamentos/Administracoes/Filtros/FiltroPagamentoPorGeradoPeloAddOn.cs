using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorGeradoPeloAddOn : IFiltroPagamentoPorGeradoPeloAddOn
{
    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The payments the add-on generated are the ones tied to the bill it created.
        return e => e.BoletoId > 0;
    }
}
