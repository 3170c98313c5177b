/*
 * Builds the predicate that keeps payments whose Projeto equals ProjetoId.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorProjeto : IFiltroPagamentoPorProjeto
{
    public string ProjetoId { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty ProjetoId gives null, so only a non-empty project id yields a predicate.
        if (string.IsNullOrEmpty(ProjetoId))
            return null;

        return e => e.Projeto == ProjetoId;
    }
}
