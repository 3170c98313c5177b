using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorIds : IFiltroPagamentoPorIds
{
    public List<long> ListaDeIds { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeIds == null || !ListaDeIds.Any())
            return null;

        // The ids are the slips' keys, the same list that FiltroBoletoPorIds takes.
        return e => ListaDeIds.Contains(e.BoletoId);
    }
}
