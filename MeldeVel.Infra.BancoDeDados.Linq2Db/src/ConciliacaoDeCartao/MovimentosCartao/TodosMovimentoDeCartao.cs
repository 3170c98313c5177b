/*
 * Stores and queries card movements in the logged company's database through the generic
 * repository base. Reads go by id, by a list of ids, by the whole table, or through filter objects
 * whose expressions are stacked onto one query. Writes insert, update or delete whole entities.
 * Three bulk methods set chosen columns on every movement whose Id is in a list, using one UPDATE
 * and without loading the rows.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao;

/// <summary>
/// The card movements (IV_IB_MovimentosDeCartao), in the company database.
/// </summary>
public class TodosMovimentoDeCartao : Repositorio<MovimentoDeCartao>, ITodosMovimentoDeCartao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosMovimentoDeCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Registers no fluent mapping for the movement entity.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public MovimentoDeCartao ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, m => m.Id == codigo);

    /// <summary>
    /// The movements that every filter accepts; a filter whose expression is null does not restrict.
    /// </summary>
    public List<MovimentoDeCartao> ObterPor(params IFiltraMovimentoDeCartao[] filtros)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela =>
        {
            IQueryable<MovimentoDeCartao> query = tabela;
            // Each Where is added in turn, so filters combine with AND. Null expressions are
            // skipped, so with no filters, or only null ones, the whole table is read. Example: a
            // status filter with only Aberto plus a filial filter with [3] keeps the open
            // movements of filial 3.
            foreach (var expressao in filtros.Select(f => f.ObterExpressaoLambdaParaFiltro()).Where(e => e != null))
                query = query.Where(expressao);
            // ToList runs the query inside the callback, so the caller gets loaded rows rather
            // than a deferred query.
            return query.ToList();
        });
    }

    /// <summary>
    /// Loads by Id membership. An empty list matches no rows.
    /// </summary>
    public List<MovimentoDeCartao> ObterPor(List<int> codigos) => ObterPor(_empresaLogada.CompanyDb, m => codigos.Contains(m.Id));

    public List<MovimentoDeCartao> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(List<MovimentoDeCartao> movimentosDeCartao) => Incluir(_empresaLogada.CompanyDb, movimentosDeCartao.ToArray());

    public void Atualizar(List<MovimentoDeCartao> movimentosDeCartao) => Atualizar(_empresaLogada.CompanyDb, movimentosDeCartao.ToArray());

    public void Remover(List<MovimentoDeCartao> movimentosDeCartao) => Remover(_empresaLogada.CompanyDb, movimentosDeCartao.ToArray());

    public void AtualizarDataDeCredito(List<int> movimentosAtualizar, DateTime dataDeCredito)
    {
        // Set and Update issue a single UPDATE over the matching ids, touching only
        // DataDebitoCredito.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(m => movimentosAtualizar.Contains(m.Id))
            .Set(m => m.DataDebitoCredito, dataDeCredito)
            .Update());
    }

    public void AtualizarLcmTaxa(List<int> movimentosIds, int lancamentoContabilIdTaxa)
    {
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(m => movimentosIds.Contains(m.Id))
            .Set(m => m.LancamentoContabilDeTaxaId, lancamentoContabilIdTaxa)
            .Update());
    }

    /// <summary>
    /// Writes the accounting entry id and the status in the same statement, so the two never change
    /// separately.
    /// </summary>
    public void AtualizarStatuELcmId(List<int> movimentosIds, int lancamentoContabilId, int statusId)
    {
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(m => movimentosIds.Contains(m.Id))
            .Set(m => m.LancamentoContabilId, lancamentoContabilId)
            .Set(m => m.Status, statusId)
            .Update());
    }
}
