/*
 * Stores the ledger-account histories of bank-statement settings in the logged company's database.
 * A history row carries both a CategoriaId and a ContaId, so it can be looked up from either side,
 * by category ids or by account ids. Writes take params arrays, so callers may pass one entity,
 * several, or an array.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The ledger-account histories of the statement categories and their accounts (IV_IB_ExtratoConfiguracaoHistoricoContaContabil), in the company database.
/// </summary>
public class TodosOsExtratoConfiguracaoHistoricoContaContabil : Repositorio<ExtratoConfiguracaoHistoricoContaContabil>, ITodosOsExtratoConfiguracaoHistoricoContaContabil
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracaoHistoricoContaContabil(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The parameter Id is separate from the entity's Id property it is compared with.
    /// </summary>
    public ExtratoConfiguracaoHistoricoContaContabil ObterPor(int Id) => ObterSimplesPor(_empresaLogada.CompanyDb, h => h.Id == Id);

    /// <summary>
    /// Matches CategoriaId; use ObterTodosPorContasIds to match ContaId instead. An empty array
    /// matches no row.
    /// </summary>
    public List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodosPor(int[] categoriasId) => ObterPor(_empresaLogada.CompanyDb, h => categoriasId.Contains(h.CategoriaId));

    public List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodosPorContasIds(int[] contasIds) => ObterPor(_empresaLogada.CompanyDb, h => contasIds.Contains(h.ContaId));

    /// <summary>
    /// The params array is handed to the base unchanged, so a call with no arguments passes an
    /// empty array.
    /// </summary>
    public void Incluir(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil) => Incluir(_empresaLogada.CompanyDb, historicoContaContabil);

    public void Atualizar(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil) => Atualizar(_empresaLogada.CompanyDb, historicoContaContabil);

    public void Remover(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil) => Remover(_empresaLogada.CompanyDb, historicoContaContabil);
}
