/*
 * Reads adjustment reasons from the logged company's database, either for a whole consolidator or
 * for one operator within it. The entity is mapped to its prefixed table with Id as its only key.
 * Both lookups return lists filtered by exact code equality.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MotivosDeAjuste;

/// <summary>
/// The adjustment reasons of each operator and consolidator, with their ledger accounts
/// (IV_IB_MotivosDeAjusteDaOperadora), in the company database.
/// </summary>
public class TodosMotivosDeAjuste : Repositorio<MotivoDeAjusteDaOperadora>, ITodosMotivosDeAjuste
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosMotivosDeAjuste(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Id is the only key and is not marked identity. The table name is the bare name passed
        // through PrefixoDeTabela.
        fluentMappingBuilder.Entity<MotivoDeAjusteDaOperadora>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("MotivosDeAjusteDaOperadora"))
            .Property(m => m.Id).IsPrimaryKey();
    }

    /// <summary>
    /// Returns every reason of the consolidator, across all its operators.
    /// </summary>
    public List<MotivoDeAjusteDaOperadora> ObterPorConsolidador(string consolidadorCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, m => m.ConsolidadorCodigo == consolidadorCodigo);

    /// <summary>
    /// Narrows ObterPorConsolidador: the same consolidator condition plus an exact match on the
    /// operator code.
    /// </summary>
    public List<MotivoDeAjusteDaOperadora> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, m => m.ConsolidadorCodigo == consolidadorCodigo && m.OperadoraCodigo == operadoraCodigo);
}
