/*
 * Stores the bank accounts attached to bank-statement settings in the logged company's database.
 * Reads are by id, by a set of setting ids matched against IdDaConfiguracao, or of everything, and
 * writes pass whole lists to the Repositorio base as arrays.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The bank accounts of each statement setting, with their own API data (IV_IB_ExtratoConfiguracaoContas), in the company database.
/// </summary>
public class TodosOsExtratoConfiguracaoContas : Repositorio<ExtratoConfiguracaoContas>, ITodosOsExtratoConfiguracaoContas
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracaoContas(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoConfiguracaoContas> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public ExtratoConfiguracaoContas ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Id == id);

    /// <summary>
    /// The parameter is matched against IdDaConfiguracao. For example, an array {1, 3} returns the
    /// accounts of settings 1 and 3 together.
    /// </summary>
    public List<ExtratoConfiguracaoContas> ObterTodosPor(int[] configuracaoId) => ObterPor(_empresaLogada.CompanyDb, c => configuracaoId.Contains(c.IdDaConfiguracao));

    /// <summary>
    /// The list goes to the base Incluir as one array rather than through IncluirComIdentity item
    /// by item, so no Id is written back here.
    /// </summary>
    public void Incluir(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas) => Incluir(_empresaLogada.CompanyDb, extratoConfiguracaoContas.ToArray());

    public void Atualizar(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas) => Atualizar(_empresaLogada.CompanyDb, extratoConfiguracaoContas.ToArray());

    public void Remover(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas) => Remover(_empresaLogada.CompanyDb, extratoConfiguracaoContas.ToArray());
}
