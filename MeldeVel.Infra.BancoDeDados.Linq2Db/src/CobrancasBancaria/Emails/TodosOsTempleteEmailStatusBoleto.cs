/*
 * Keeps the slip statuses bound to each e-mail template in the add-on database. Lookups go by the
 * row's own code or by one or several TemplateIds. Writes are batch inserts plus removal of every
 * status of a template. No per-row update exists, so a template's statuses are replaced with
 * RemoverPor followed by Adicionar.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;

/// <summary>
/// Slip statuses of the e-mail templates (IV_IB_TemplateEmailStatusBoleto), in the add-on database.
/// </summary>
public class TodosOsTempleteEmailStatusBoleto : Repositorio<TemplateEmailStatusBoleto>, ITodosOsTempleteEmailStatusBoleto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsTempleteEmailStatusBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns a single row by its own Codigo, unlike the TemplateId lookups below.
    /// </summary>
    public TemplateEmailStatusBoleto ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, s => s.Codigo == codigo);

    public List<TemplateEmailStatusBoleto> ObterTodosPor(int templateId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, s => s.TemplateId == templateId);

    /// <summary>
    /// An empty id list yields no status rows.
    /// </summary>
    public List<TemplateEmailStatusBoleto> ObterTodosPor(List<int> templateIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, s => templateIds.Contains(s.TemplateId));

    public void Adicionar(List<TemplateEmailStatusBoleto> statusBoletos) => Incluir(_bancoDeDadosAddon.BancoDeDados, statusBoletos.ToArray());

    /// <summary>
    /// Deletes every status of the template, not one row by Codigo.
    /// </summary>
    public void RemoverPor(int templateId) => Remover(_bancoDeDadosAddon.BancoDeDados, s => s.TemplateId == templateId);
}
