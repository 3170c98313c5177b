/*
 * Keeps the per-branch limits of approver rows in the logged company's database, tied to an
 * approver by AprovacaoLinhaCodigo. Reads and deletes take approver codes and pass a predicate on
 * that column to the base repository, while inserts pass the rows as an array. Deleting goes by
 * approver, so every limit of each listed approver is removed, whatever its branch.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AdmistracoesAprovacao;

/// <summary>
/// The branch limits of each approver (IV_IB_AdministracaoAprovacaoLinhaFilial).
/// </summary>
public class TodasAsAdministracaoAprovacaoLinhaFilial : Repositorio<AdministracaoAprovacaoLinhaFilial>, ITodasAsAdministracaoAprovacaoLinhaFilial
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsAdministracaoAprovacaoLinhaFilial(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Adds no fluent mapping, so no table name, key or ignored property is set here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<AdministracaoAprovacaoLinhaFilial> ObterTodasPor(int aprovacaoLinhaCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, f => f.AprovacaoLinhaCodigo == aprovacaoLinhaCodigo);

    /// <summary>
    /// Rows of any listed approver come back: [7, 9] gives the limits of approvers 7 and 9, and an
    /// empty list gives none.
    /// </summary>
    public List<AdministracaoAprovacaoLinhaFilial> ObterTodasPor(List<int> aprovacaoLinhasCodigos) =>
        ObterPor(_empresaLogada.CompanyDb, f => aprovacaoLinhasCodigos.Contains(f.AprovacaoLinhaCodigo));

    public void Incluir(List<AdministracaoAprovacaoLinhaFilial> filiais) => Incluir(_empresaLogada.CompanyDb, filiais.ToArray());

    /// <summary>
    /// Removes every branch limit of the approvers given.
    /// </summary>
    public void Remover(List<int> aprovacaoLinhasCodigos) =>
        Remover(_empresaLogada.CompanyDb, f => aprovacaoLinhasCodigos.Contains(f.AprovacaoLinhaCodigo));
}
