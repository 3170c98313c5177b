/*
 * Reads, inserts and deletes the history rows of card movements in the logged company's database.
 * Each operation passes CompanyDb to the generic repository base. Rows are picked and deleted by
 * MovimentoId, so the whole history of a movement is handled as one set.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao;

/// <summary>
/// The answers kept for each card movement (IV_IB_MovimentoDeCartaoHistorico), linked by
/// MovimentoId, in the company database.
/// </summary>
public class TodosOsMovimentoDeCartaoHistorico : Repositorio<MovimentoDeCartaoHistorico>, ITodosOsMovimentoDeCartaoHistorico
{
    /// <summary>
    /// Source of CompanyDb. It is read on every call rather than stored.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsMovimentoDeCartaoHistorico(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Filters only on MovimentoId, so every row of that movement comes back, in whatever order the
    /// database gives them.
    /// </summary>
    public List<MovimentoDeCartaoHistorico> ObterPor(long movimentoId) => ObterPor(_empresaLogada.CompanyDb, h => h.MovimentoId == movimentoId);

    /// <summary>
    /// ToArray copies the list into an array for the base call. A null list throws
    /// ArgumentNullException before any database work.
    /// </summary>
    public void Incluir(List<MovimentoDeCartaoHistorico> historicos) => Incluir(_empresaLogada.CompanyDb, historicos.ToArray());

    /// <summary>
    /// Deletes by predicate rather than by entity, so every history row with this MovimentoId goes
    /// at once, including rows never loaded here.
    /// </summary>
    public void Remover(long movimentoId) => Remover(_empresaLogada.CompanyDb, h => h.MovimentoId == movimentoId);
}
