/*
 * Builds the predicate that keeps slips whose branch code is any of those in CodigoDaFilial.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorFilial : FiltroBoleto, IFiltroBoletoPorFilial
{
    public List<int> CodigoDaFilial { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null, so an empty selection never produces a predicate that
        // matches nothing.
        if (CodigoDaFilial == null || !CodigoDaFilial.Any())
            return null;

        return e => CodigoDaFilial.Contains(e.CodigoDaFilial);
    }
}
