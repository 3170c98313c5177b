/*
 * Keeps instalments whose StatusProcessamento code is one of the chosen processing statuses.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorStatusProcessamento : IFiltroStatusProcessamento
{
    public List<StatusProcessamentoEnum> StatusProcessamento { get; set; } = [];

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // With no status the predicate accepts every instalment.
        if (StatusProcessamento == null || !StatusProcessamento.Any())
            return e => true;

        // The enum values are converted to int codes once, into a new list. Later edits to
        // StatusProcessamento therefore do not change a predicate that is already built.
        var codigos = StatusProcessamento.Select(status => (int)status).ToList();
        return e => codigos.Contains(e.StatusProcessamento);
    }
}
