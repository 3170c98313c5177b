/*
 * Maps the links between bank payment forms and payment means to the company database of the
 * logged-in company and reads them by code, all at once, or through filters. Each filter class
 * gives a predicate, and ObterPor joins the non-null ones with AND into one query run against
 * IEmpresaLogada.CompanyDb.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;

/// <summary>
/// Links of a payment means, transfer type and slip segment to a bank payment form
/// (IV_IB_VinculoDeFormaDePagamentoBancoComMeioDePagamento), in the company database.
/// </summary>
public class TodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento : Repositorio<VinculoDeFormaDePagamentoBancoComMeioDePagamento>,
    ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento(IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the identity primary key, so the database sets it when a link is inserted.
        fluentMappingBuilder.Entity<VinculoDeFormaDePagamentoBancoComMeioDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VinculoDeFormaDePagamentoBancoComMeioDePagamento"))
            .Property(v => v.Codigo).IsPrimaryKey().IsIdentity();
    }

    /// <summary>
    /// Looks a link up by its primary key through the base repository's single-result query.
    /// </summary>
    public VinculoDeFormaDePagamentoBancoComMeioDePagamento ObterPor(int codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, v => v.Codigo == codigo);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every link.
    /// </summary>
    public IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> ObterPor(params IFiltroFormaDePagamentoBancoComMeioDePagamento[] filtros)
    {
        Expression<Func<VinculoDeFormaDePagamentoBancoComMeioDePagamento, bool>> expressao = null;
        // Filters are combined in the order given; for example, a payment means filter and a
        // transfer type filter together keep only links matching both.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            // Skipping null expressions keeps a filter with nothing to say from turning the whole
            // predicate into null after something was already combined.
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        // The expression is still null here when no filter was given or none returned an
        // expression.
        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }

    public IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> Todos() => ObterTodos(_empresaLogada.CompanyDb);
}
