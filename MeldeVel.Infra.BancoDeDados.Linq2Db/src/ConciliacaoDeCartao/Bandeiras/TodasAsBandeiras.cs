/*
 * Stores the card brands offered by each operator under each consolidator in the logged company's
 * database. A brand is identified by three codes: consolidator, operator and brand. Reads narrow
 * by one, two or all three of them, and a list of code-description pairs is derived from an
 * operator's brands.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Bandeiras;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Bandeiras;

/// <summary>
/// The card brands of each operator and consolidator (IV_IB_BandeirasDaOperadora), in the company
/// database.
/// </summary>
public class TodasAsBandeiras : Repositorio<BandeiraDaOperadora>, ITodasAsBandeiras
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsBandeiras(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public BandeiraDaOperadora ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, b => b.Id == id);

    /// <summary>
    /// Matches all three codes exactly, giving one brand.
    /// </summary>
    public BandeiraDaOperadora ObterPor(string consolidadorCodigo, string operadora, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, b => b.ConsolidadorCodigo == consolidadorCodigo && b.OperadoraCodigo == operadora && b.Codigo == codigo);

    public List<BandeiraDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPor(_empresaLogada.CompanyDb, b => b.ConsolidadorCodigo == consolidadorCodigo && b.OperadoraCodigo == codigoDaOperadora);

    /// <summary>
    /// For example, an operator's brands with Codigo A and B become the pairs (A, its Descricao)
    /// and (B, its Descricao). Because this is a list, duplicate codes stay as separate pairs
    /// instead of failing as dictionary keys would.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodasChavesEValores(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPorOperadora(consolidadorCodigo, codigoDaOperadora).Select(b => new KeyValuePair<string, string>(b.Codigo, b.Descricao)).ToList();

    public List<BandeiraDaOperadora> ObterTodas() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(List<BandeiraDaOperadora> bandeiras) => Incluir(_empresaLogada.CompanyDb, bandeiras.ToArray());

    public void Remover(List<BandeiraDaOperadora> bandeiras) => Remover(_empresaLogada.CompanyDb, bandeiras.ToArray());

    /// <summary>
    /// Returns all brands of the consolidator, across every operator.
    /// </summary>
    public List<BandeiraDaOperadora> ObterPorConsoliador(string consolidadorCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, b => b.ConsolidadorCodigo == consolidadorCodigo);

    public void Atualizar(List<BandeiraDaOperadora> bandeiras) => Atualizar(_empresaLogada.CompanyDb, bandeiras.ToArray());
}
