/*
 * Builds the predicate that keeps slips whose GrupoParceiro equals this filter's value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorGrupoParceiro : FiltroBoleto, IFiltroBoletoPorGrupoParceiro
{
    public int GrupoParceiro { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // This always returns a predicate: with GrupoParceiro left at 0, it matches slips of group
        // 0.
        return e => e.GrupoParceiro == GrupoParceiro;
    }
}
