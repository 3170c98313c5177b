/*
 * Keeps the transaction kinds of each operator in the logged company's database, each row
 * identified by a generated Id. Lookups go by Id, by consolidator, operator and code, or by
 * consolidator and operator. The last one also supplies code and description pairs for selection
 * lists.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeTransacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeTransacao;

/// <summary>
/// The transaction kinds of each operator and consolidator (IV_IB_TiposDeTransacaoDaOperadora), in the company database.
/// </summary>
public class TodosTiposDeTransacao : Repositorio<TipoDeTransacaoDaOperadora>, ITodosTiposDeTransacao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosTiposDeTransacao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TipoDeTransacaoDaOperadora>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeTransacaoDaOperadora"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity();
    }

    public TipoDeTransacaoDaOperadora ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    /// <summary>
    /// codigoDaOperadora is matched against OperadoraCodigo, and all three codes must be equal.
    /// </summary>
    public TipoDeTransacaoDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora && t.Codigo == codigo);

    public List<TipoDeTransacaoDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora);

    /// <summary>
    /// Pairs Codigo with Descricao for every kind of the operator. Example: Codigo "03" becomes a
    /// pair with key "03" and that row's description.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPorOperadora(consolidadorCodigo, codigoDaOperadora).Select(t => new KeyValuePair<string, string>(t.Codigo, t.Descricao)).ToList();

    public List<TipoDeTransacaoDaOperadora> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(List<TipoDeTransacaoDaOperadora> tiposDeTransacao) => Incluir(_empresaLogada.CompanyDb, tiposDeTransacao.ToArray());

    /// <summary>
    /// Removal goes by whole entities, matched on Id.
    /// </summary>
    public void Remover(List<TipoDeTransacaoDaOperadora> tiposDeTransacao) => Remover(_empresaLogada.CompanyDb, tiposDeTransacao.ToArray());
}
