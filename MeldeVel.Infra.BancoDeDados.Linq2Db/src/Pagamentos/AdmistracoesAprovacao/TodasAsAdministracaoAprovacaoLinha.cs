/*
 * Reads and writes the approver rows of approval schemes in the logged company's database, by
 * scheme, by scheme code, by a list of scheme codes or by row. Every method reads
 * _empresaLogada.CompanyDb at the moment of the call and hands it, with a predicate or the rows,
 * to the base repository. The overloads that take a scheme reduce to the ones that take its code.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AdmistracoesAprovacao;

/// <summary>
/// The approvers of each approval scheme (IV_IB_AdministracaoAprovacaoLinha).
/// </summary>
public class TodasAsAdministracaoAprovacaoLinha : Repositorio<AdministracaoAprovacaoLinha>, ITodasAsAdministracaoAprovacaoLinha
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsAdministracaoAprovacaoLinha(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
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

    public List<AdministracaoAprovacaoLinha> ObterPor(int administracaoAprovacaoCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, l => l.AdministracaoAprovacaoCodigo == administracaoAprovacaoCodigo);

    public List<AdministracaoAprovacaoLinha> ObterPor(List<int> administracoesAprovacaoCodigos) =>
        ObterPor(_empresaLogada.CompanyDb, l => administracoesAprovacaoCodigos.Contains(l.AdministracaoAprovacaoCodigo));

    public List<AdministracaoAprovacaoLinha> ObterPor(AdministracaoAprovacao administracaoAprovacao) => ObterPor(administracaoAprovacao.Codigo);

    public void Incluir(List<AdministracaoAprovacaoLinha> linhas)
    {
        // Rows are inserted one at a time so each generated identity is written back into its
        // Codigo; if an insert fails, the rows before it are already in and carry their new codes.
        foreach (var linha in linhas)
            linha.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, linha));
    }

    public void Atualizar(List<AdministracaoAprovacaoLinha> linhas) => Atualizar(_empresaLogada.CompanyDb, linhas.ToArray());

    public void Remover(List<AdministracaoAprovacaoLinha> linhas)
    {
        // Only the keys are kept, so the delete matches rows by Codigo alone; an empty list gives
        // a predicate that no row meets.
        var codigos = linhas.Select(l => l.Codigo).ToList();
        Remover(_empresaLogada.CompanyDb, l => codigos.Contains(l.Codigo));
    }

    public void RemoverPor(AdministracaoAprovacao administracaoAprovacao) => RemoverPor(administracaoAprovacao.Codigo);

    public void RemoverPor(int administracaoAprovacaoCodigo) =>
        Remover(_empresaLogada.CompanyDb, l => l.AdministracaoAprovacaoCodigo == administracaoAprovacaoCodigo);
}
