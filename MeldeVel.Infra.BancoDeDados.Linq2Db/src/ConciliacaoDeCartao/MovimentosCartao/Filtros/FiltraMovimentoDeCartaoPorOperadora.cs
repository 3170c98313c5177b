/*
 * Builds an optional movement filter that keeps movements whose Operadora equals the given text
 * exactly.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorOperadora : IFiltraMovimentoDeCartaoPorOperadora
{
    public string Operadora { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Null and empty both mean no operator filter, and the method returns null.
        if (string.IsNullOrEmpty(Operadora))
            return null;

        // The lambda reads the property itself, so a later change before the query runs is used.
        return e => e.Operadora == Operadora;
    }
}
