/*
 * Keeps the capture kinds of each operator in the logged company's database, each row identified
 * by a database-generated Id. Rows are found by Id, by consolidator, operator and code, or by
 * consolidator and operator. The last query also builds code and description pairs for selection
 * lists.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeCaptura;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TipoDeCaptura;

/// <summary>
/// The capture kinds of each operator and consolidator (IV_IB_TiposDeCapturaDaOperadora), in the company database.
/// </summary>
public class TodosTiposDeCaptura : Repositorio<TipoDeCapturaDaOperadora>, ITodosTiposDeCaptura
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosTiposDeCaptura(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TipoDeCapturaDaOperadora>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeCapturaDaOperadora"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity();
    }

    public TipoDeCapturaDaOperadora ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    /// <summary>
    /// The operator argument is matched against OperadoraCodigo, and all three codes must be equal.
    /// </summary>
    public TipoDeCapturaDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora && t.Codigo == codigo);

    public List<TipoDeCapturaDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora);

    /// <summary>
    /// Builds pairs from ObterPorOperadora with Codigo as key and Descricao as value. Example: a
    /// row with Codigo "05" yields key "05" and its description.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPorOperadora(consolidadorCodigo, codigoDaOperadora).Select(t => new KeyValuePair<string, string>(t.Codigo, t.Descricao)).ToList();

    public List<TipoDeCapturaDaOperadora> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(List<TipoDeCapturaDaOperadora> tiposDeCaptura) => Incluir(_empresaLogada.CompanyDb, tiposDeCaptura.ToArray());

    /// <summary>
    /// Removal works on whole entities, matched by Id.
    /// </summary>
    public void Remover(List<TipoDeCapturaDaOperadora> tiposDeCaptura) => Remover(_empresaLogada.CompanyDb, tiposDeCaptura.ToArray());
}
