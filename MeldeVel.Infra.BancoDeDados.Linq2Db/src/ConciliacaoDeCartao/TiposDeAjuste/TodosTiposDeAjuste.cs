/*
 * Keeps the adjustment kinds of each operator in the logged company's database, each row keyed by
 * a generated Id. Queries go by Id, by the full code triple, by consolidator and operator, or by
 * consolidator alone. The operator query also builds code and description pairs for selection.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeAjuste;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeAjuste;

/// <summary>
/// The adjustment kinds of each operator and consolidator (IV_IB_TiposDeAjusteDaOperadora), in the company database.
/// </summary>
public class TodosTiposDeAjuste : Repositorio<TipoDeAjusteDaOperadora>, ITodosTiposDeAjuste
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosTiposDeAjuste(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TipoDeAjusteDaOperadora>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeAjusteDaOperadora"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity();
    }

    public TipoDeAjusteDaOperadora ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    /// <summary>
    /// The parameter named operadora is compared with OperadoraCodigo, and every part must match
    /// exactly.
    /// </summary>
    public TipoDeAjusteDaOperadora ObterPor(string consolidadorCodigo, string operadora, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == operadora && t.Codigo == codigo);

    public List<TipoDeAjusteDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora);

    /// <summary>
    /// Code and description pairs from ObterPorOperadora. Example: a row with Codigo "10" becomes
    /// key "10" with its Descricao.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPorOperadora(consolidadorCodigo, codigoDaOperadora).Select(t => new KeyValuePair<string, string>(t.Codigo, t.Descricao)).ToList();

    public List<TipoDeAjusteDaOperadora> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The widest lookup here: every adjustment kind of the consolidator, across all its operators.
    /// </summary>
    public List<TipoDeAjusteDaOperadora> ObterPor(string consolidadorCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo);

    public void Incluir(List<TipoDeAjusteDaOperadora> tiposDeAjuste) => Incluir(_empresaLogada.CompanyDb, tiposDeAjuste.ToArray());

    /// <summary>
    /// Deletes whole entities, which are matched by Id.
    /// </summary>
    public void Remover(List<TipoDeAjusteDaOperadora> tiposDeAjuste) => Remover(_empresaLogada.CompanyDb, tiposDeAjuste.ToArray());
}
