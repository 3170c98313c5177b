/*
 * Reads and writes payment orders in the logged company's database. Each method turns its criteria
 * into a predicate for the base repository's query, remove or update calls. Filter objects are
 * combined into one predicate. Inserts write the generated code back onto the order they were
 * given. No fluent mapping is added here.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;

/// <summary>
/// The payment orders (IV_IB_OrdemDePagamento), in the company database.
/// </summary>
public class TodasAsOrdensDePagamento : Repositorio<OrdemDePagamento>, ITodasAsOrdensDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsOrdensDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<OrdemDePagamento> ObterTodasPorStatus(StatusDaOrdemDePagamentoEnum tiposDeStatus)
    {
        // StatusId holds the enum's number; the cast is done before the lambda so the predicate
        // compares with a plain int.
        var status = (int)tiposDeStatus;
        return ObterPor(_empresaLogada.CompanyDb, o => o.StatusId == status);
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every order.
    /// </summary>
    public List<OrdemDePagamento> ObterPor(params IFiltraOrdemDePagamento[] filtros)
    {
        Expression<Func<OrdemDePagamento, bool>> expressao = null;
        // Filters are joined in the order given, and a null element throws on the call below.
        // Example: a contract filter with [3] and a status filter with an empty list give only the
        // contract predicate.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }

    /// <summary>
    /// An empty list makes the predicate false for every order, unlike the filter classes, which
    /// turn an empty list into no filter.
    /// </summary>
    public List<OrdemDePagamento> ObterPor(List<int> codigos) =>
        ObterPor(_empresaLogada.CompanyDb, o => codigos.Contains(o.Codigo));

    public List<OrdemDePagamento> ObterTodasPorContrato(int codigoDoContrato) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.CodigoDoContratoBancario == codigoDoContrato);

    public List<OrdemDePagamento> ObterTodasPorStatus(int codigoDoContrato, StatusDaOrdemDePagamentoEnum tiposDeStatus)
    {
        var status = (int)tiposDeStatus;
        return ObterPor(_empresaLogada.CompanyDb, o => o.CodigoDoContratoBancario == codigoDoContrato && o.StatusId == status);
    }

    public OrdemDePagamento ObterPeloCodigo(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, o => o.Codigo == codigo);

    public int Incluir(OrdemDePagamento ordemDePagamento)
    {
        // The generated code is stored on the order before it is returned, so the caller's object
        // carries it.
        ordemDePagamento.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, ordemDePagamento));
        return ordemDePagamento.Codigo;
    }

    public void Remover(int codigo) => Remover(_empresaLogada.CompanyDb, o => o.Codigo == codigo);

    public void Atualizar(OrdemDePagamento ordemDePagamento) => Atualizar(_empresaLogada.CompanyDb, ordemDePagamento);

    public void Atualizar(List<OrdemDePagamento> ordensDePagamento) => Atualizar(_empresaLogada.CompanyDb, ordensDePagamento.ToArray());

    /// <summary>
    /// True when any order has exactly this file name; ObterSimplesPor gives null when none
    /// matches.
    /// </summary>
    public bool ExisteOrdemComNomeDeArquivo(string novoNomeDeArquivo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, o => o.NomeDoArquivo == novoNomeDeArquivo) != null;
}
