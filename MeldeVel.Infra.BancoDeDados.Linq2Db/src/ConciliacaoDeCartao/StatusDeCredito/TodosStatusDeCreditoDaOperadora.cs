/*
 * Keeps each operator's credit statuses in the logged company's database, with every row
 * identified by a generated Id. Lookups go by Id, by consolidator, operator and code together, or
 * by consolidator and operator. The last one also feeds a code-to-description list for selection.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeCredito;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.StatusDeCredito;

/// <summary>
/// The credit statuses of each operator and consolidator (IV_IB_StatusDeCreditoDaOperadora), in the company database.
/// </summary>
public class TodosStatusDeCreditoDaOperadora : Repositorio<StatusDeCreditoDaOperadora>, ITodosStatusDeCreditoDaOperadora
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosStatusDeCreditoDaOperadora(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Id is primary key and identity, so the database generates it. The code triple is not
        // mapped as a key, so nothing here keeps it unique.
        fluentMappingBuilder.Entity<StatusDeCreditoDaOperadora>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatusDeCreditoDaOperadora"))
            .Property(t => t.Id).IsPrimaryKey().IsIdentity();
    }

    public StatusDeCreditoDaOperadora ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Id == id);

    /// <summary>
    /// codigoDaOperadora is compared with OperadoraCodigo, and all three codes must match exactly.
    /// </summary>
    public StatusDeCreditoDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora && t.Codigo == codigo);

    public List<StatusDeCreditoDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.ConsolidadorCodigo == consolidadorCodigo && t.OperadoraCodigo == codigoDaOperadora);

    /// <summary>
    /// Reuses ObterPorOperadora and pairs Codigo with Descricao. Example: a row with Codigo "01"
    /// gives a pair with key "01" and that row's Descricao as value.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora) =>
        ObterPorOperadora(consolidadorCodigo, codigoDaOperadora).Select(t => new KeyValuePair<string, string>(t.Codigo, t.Descricao)).ToList();

    public List<StatusDeCreditoDaOperadora> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(List<StatusDeCreditoDaOperadora> statusDePagamento) => Incluir(_empresaLogada.CompanyDb, statusDePagamento.ToArray());

    /// <summary>
    /// Deletes whole entities, which are matched by their Id key.
    /// </summary>
    public void Remover(List<StatusDeCreditoDaOperadora> statusDePagamento) => Remover(_empresaLogada.CompanyDb, statusDePagamento.ToArray());
}
