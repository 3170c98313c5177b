/*
 * Builds the predicate that keeps slips whose Projeto equals ProjetoId.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorProjeto : FiltroBoleto, IFiltroBoletoPorProjeto
{
    public string ProjetoId { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty ProjetoId returns null, rather than a predicate that matches slips
        // without a project.
        if (string.IsNullOrEmpty(ProjetoId))
            return null;

        return e => e.Projeto == ProjetoId;
    }
}
