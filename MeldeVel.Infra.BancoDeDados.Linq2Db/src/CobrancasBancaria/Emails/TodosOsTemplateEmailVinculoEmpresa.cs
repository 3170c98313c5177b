/*
 * Stores which companies each e-mail template is linked to, in the add-on database. Links are read
 * by company, by company and template pair, by template or by a list of companies, and are written
 * in batches. Removal works three ways: by template (all its links), by a list of link codes, or
 * by a single link entity.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;

/// <summary>
/// Companies linked to the e-mail templates (IV_IB_TemplateEmailVinculoEmpresa), in the add-on database.
/// </summary>
public class TodosOsTemplateEmailVinculoEmpresa : Repositorio<TemplateEmailVinculoEmpresa>, ITodosOsTemplateEmailVinculoEmpresa
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsTemplateEmailVinculoEmpresa(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<TemplateEmailVinculoEmpresa> ObterPor(int empresaId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, v => v.EmpresaId == empresaId);

    /// <summary>
    /// Looks up one link by both keys. ObterPor(int) alone returns every link of the company.
    /// </summary>
    public TemplateEmailVinculoEmpresa ObterPor(int empresaId, int templateId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, v => v.EmpresaId == empresaId && v.TemplateId == templateId);

    public List<TemplateEmailVinculoEmpresa> ObterTodos() => ObterTodos(_bancoDeDadosAddon.BancoDeDados);

    public List<TemplateEmailVinculoEmpresa> ObterTodosPor(int templateId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, v => v.TemplateId == templateId);

    /// <summary>
    /// Takes company ids; an empty list matches no link.
    /// </summary>
    public List<TemplateEmailVinculoEmpresa> ObterTodosPor(List<int> empresaIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, v => empresaIds.Contains(v.EmpresaId));

    public void Adicionar(List<TemplateEmailVinculoEmpresa> vinculos) => Incluir(_bancoDeDadosAddon.BancoDeDados, vinculos.ToArray());

    public void Atualizar(List<TemplateEmailVinculoEmpresa> vinculos) => Atualizar(_bancoDeDadosAddon.BancoDeDados, vinculos.ToArray());

    /// <summary>
    /// Takes a TemplateId and removes all its links. The List&lt;int&gt; overload below takes link
    /// codes (Codigo), not template ids.
    /// </summary>
    public void RemoverPor(int templateId) => Remover(_bancoDeDadosAddon.BancoDeDados, v => v.TemplateId == templateId);

    public void RemoverPor(List<int> codigos) => Remover(_bancoDeDadosAddon.BancoDeDados, v => codigos.Contains(v.Codigo));

    /// <summary>
    /// Removes by the entity itself, leaving key matching to the inherited Remover.
    /// </summary>
    public void RemoverPor(TemplateEmailVinculoEmpresa vinculo) => Remover(_bancoDeDadosAddon.BancoDeDados, vinculo);
}
