/*
 * Stores the bank-statement settings in the logged company's database, read from
 * IEmpresaLogada.CompanyDb on each call, so the target follows the current company. Settings are
 * found by id, bank code, API certificate, id list or the VAN API flag. Inserts return the
 * generated id, and AtualizarDadosApi rewrites just the token columns, leaving the rest of the row
 * untouched.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The bank-statement settings of each bank (IV_IB_ExtratoConfiguracao), in the company database.
/// </summary>
public class TodosOsExtratoConfiguracao : Repositorio<ExtratoConfiguracao>, ITodosOsExtratoConfiguracao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public ExtratoConfiguracao ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Id == id);

    /// <summary>
    /// Returns one setting for the bank code. When several settings may share a code,
    /// ObterTodosPor(string) returns them all.
    /// </summary>
    public ExtratoConfiguracao ObterPor(string banco) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.BancoCodigo == banco);

    public List<ExtratoConfiguracao> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    public List<ExtratoConfiguracao> ObterTodosPor(int certificadoApiId) => ObterPor(_empresaLogada.CompanyDb, c => c.CertificadoApi == certificadoApiId);

    /// <summary>
    /// True as soon as one setting refers to the certificate; the query stops at the first match
    /// instead of loading rows.
    /// </summary>
    public bool ExistemContratosComCertificado(int certificadoApiId) =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela.Any(c => c.CertificadoApi == certificadoApiId));

    /// <summary>
    /// Inserts the settings and hands back (and sets) their new id.
    /// </summary>
    public int Incluir(ExtratoConfiguracao extratoConfiguracao)
    {
        extratoConfiguracao.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, extratoConfiguracao));
        return extratoConfiguracao.Id;
    }

    public void Atualizar(List<ExtratoConfiguracao> extratoConfiguracao) => Atualizar(_empresaLogada.CompanyDb, extratoConfiguracao.ToArray());

    public void Remover(ExtratoConfiguracao[] extratoConfiguracao) => Remover(_empresaLogada.CompanyDb, extratoConfiguracao);

    /// <summary>
    /// Writes only the API token and its validity.
    /// </summary>
    public void AtualizarDadosApi(ExtratoConfiguracao extrato)
    {
        // Only the row with the entity's Id is touched, and only TokenApi and ValidadeTokenApi are
        // set. Other changes on the entity are not saved, and an unknown Id updates no row.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Id == extrato.Id)
            .Set(c => c.TokenApi, extrato.TokenApi)
            .Set(c => c.ValidadeTokenApi, extrato.ValidadeTokenApi)
            .Update());
    }

    public List<ExtratoConfiguracao> ObterTodasPorIds(List<int> ids) => ObterPor(_empresaLogada.CompanyDb, c => ids.Contains(c.Id));

    public List<ExtratoConfiguracao> ObterTodosPor(string banco) => ObterPor(_empresaLogada.CompanyDb, c => c.BancoCodigo == banco);

    /// <summary>
    /// IntegracaoVanApi is a boolean column used directly as the predicate.
    /// </summary>
    public List<ExtratoConfiguracao> ObterIntegradasAVanApi() => ObterPor(_empresaLogada.CompanyDb, c => c.IntegracaoVanApi);
}
