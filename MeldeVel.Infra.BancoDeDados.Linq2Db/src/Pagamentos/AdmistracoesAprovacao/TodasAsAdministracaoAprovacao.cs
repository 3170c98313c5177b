/*
 * Keeps the approval schemes of the logged-in company and picks either the one that applies now or
 * the one created last. Every call goes through the Repositorio base with the company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AdmistracoesAprovacao;

/// <summary>
/// The approval schemes of the payments (IV_IB_AdministracaoAprovacao), each in force from its
/// DataVigencia on.
/// </summary>
public class TodasAsAdministracaoAprovacao : Repositorio<AdministracaoAprovacao>, ITodasAsAdministracaoAprovacao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsAdministracaoAprovacao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Adds no fluent mapping; the entity is used with the mapping it already carries.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<AdministracaoAprovacao> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The scheme in force today: the one with the latest DataVigencia not after today.
    /// </summary>
    public AdministracaoAprovacao ObterPorDataAtual()
    {
        // DateTime.Today is the local date at midnight, so a scheme whose DataVigencia is today
        // but carries a later time is not picked yet.
        var hoje = DateTime.Today;
        // With schemes dated last week, yesterday and tomorrow, this returns yesterday's. Equal
        // dates go to the higher Codigo, and when no scheme is in force FirstOrDefault gives null.
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(a => a.DataVigencia <= hoje)
            .OrderByDescending(a => a.DataVigencia)
            .ThenByDescending(a => a.Codigo)
            .FirstOrDefault());
    }

    public AdministracaoAprovacao ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, a => a.Codigo == codigo);

    /// <summary>
    /// Returns the highest Codigo regardless of DataVigencia, or null on an empty table.
    /// </summary>
    public AdministracaoAprovacao ObterUltima() =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela.OrderByDescending(a => a.Codigo).FirstOrDefault());

    public int Incluir(AdministracaoAprovacao administracaoAprovacao)
    {
        // The new identity is written onto the entity as its Codigo.
        administracaoAprovacao.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, administracaoAprovacao));
        return administracaoAprovacao.Codigo;
    }

    public void Atualizar(AdministracaoAprovacao administracaoAprovacao) => Atualizar(_empresaLogada.CompanyDb, administracaoAprovacao);

    public void RemoverPor(int codigo) => Remover(_empresaLogada.CompanyDb, a => a.Codigo == codigo);
}
