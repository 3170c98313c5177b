/*
 * Builds the predicate that keeps slips whose BoeKey is one of ListaDeIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorIds : FiltroBoleto, IFiltroBoletoPorIds
{
    public List<long> ListaDeIds { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The list starts empty, and an empty or null list returns null instead of a predicate.
        if (ListaDeIds == null || !ListaDeIds.Any())
            return null;

        return e => ListaDeIds.Contains(e.BoeKey);
    }
}
