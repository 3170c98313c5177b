/*
 * Queries SAP card receipts (ComprovanteDeCartaoSap) for the logged company's CompanyDb. It offers
 * lookups by id, by receipt id list, by DocNumero and a full listing. It also provides a
 * composable query that combines any number of Filtro objects. Each filter supplies an optional
 * expression; a null expression is dropped and the rest are combined with AND.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;

/// <summary>
/// The card receipts of SAP read straight from the view IV_IB_View_ComprovanteDeCartaoSap in the
/// company database, without the DI API.
/// </summary>
public class TodosOsComprovanteCartaoDoSapSemDi : Repositorio<ComprovanteDeCartaoSap>, ITodosComprovanteDeCartaoDoSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsComprovanteCartaoDoSapSemDi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// This finds one receipt by Id through ObterSimplesPor. The list-based
    /// ObterPorComprovantesIds, below, also matches on Id, but against many values at once.
    /// </summary>
    public ComprovanteDeCartaoSap ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Id == id);

    /// <summary>
    /// The receipts that every filter accepts; a filter whose expression is null does not restrict.
    /// </summary>
    public List<ComprovanteDeCartaoSap> ObterPor(params IFiltroComprovanteDeCartao[] filtros)
    {
        // The query is built and turned into a list inside the ExecutarComTabela callback, so it
        // runs there and is not deferred to the caller.
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela =>
        {
            IQueryable<ComprovanteDeCartaoSap> query = tabela;
            // Each filter's expression is asked for once, and null results are removed. Chaining
            // Where calls joins the remaining expressions with AND. For example, filters for
            // branch, an empty due-date range and status give two Where calls. No filters at all
            // return every row. A null array or a null element throws.
            foreach (var expressao in filtros.Select(f => f.ObterExpressaoLambdaParaFiltro()).Where(e => e != null))
                query = query.Where(expressao);
            return query.ToList();
        });
    }

    /// <summary>
    /// The contaReceberId is compared with DocNumero, the same column that
    /// FiltroComprovanteDeCartaoPorDocumento uses.
    /// </summary>
    public List<ComprovanteDeCartaoSap> ObterPorContasAReceber(int contaReceberId) =>
        ObterPor(_empresaLogada.CompanyDb, c => c.DocNumero == contaReceberId);

    public List<ComprovanteDeCartaoSap> ObterPorComprovantesIds(List<int> comprovantesIds) =>
        ObterPor(_empresaLogada.CompanyDb, c => comprovantesIds.Contains(c.Id));

    public List<ComprovanteDeCartaoSap> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);
}
