/*
 * Keeps the billing types attached to each e-mail template in the add-on database. Rows are
 * fetched by their own code or by the owning TemplateId, and are added in one batch. Removal
 * clears a whole template at once. There is no per-row update, so a template's types change
 * through Remover(templateId) followed by Adicionar.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;

/// <summary>
/// Billing types of the e-mail templates (IV_IB_TemplateEmailTipoCobranca), in the add-on database.
/// </summary>
public class TodosOsTemplateEmailTipoCobranca : Repositorio<TemplateEmailTipoCobranca>, ITodosOsTemplateEmailTipoCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsTemplateEmailTipoCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public TemplateEmailTipoCobranca ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, t => t.Codigo == codigo);

    public List<TemplateEmailTipoCobranca> ObterTodos(int templateId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, t => t.TemplateId == templateId);

    /// <summary>
    /// An empty id list matches no row, unlike the import repositories, which treat an empty list
    /// as all.
    /// </summary>
    public List<TemplateEmailTipoCobranca> ObterTodos(List<int> templateIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, t => templateIds.Contains(t.TemplateId));

    public void Adicionar(List<TemplateEmailTipoCobranca> tiposDeCobranca) => Incluir(_bancoDeDadosAddon.BancoDeDados, tiposDeCobranca.ToArray());

    /// <summary>
    /// Deletes every type row of the template, not a single row by its own Codigo.
    /// </summary>
    public void Remover(int templateId) => Remover(_bancoDeDadosAddon.BancoDeDados, t => t.TemplateId == templateId);
}
