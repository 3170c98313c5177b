/*
 * Tests the ITodasAsEmpresaEmailPorProjeto repository against a test database. Each test first
 * reseeds the table through Inserir, which clears it and loads the shared test rows into the addon
 * database. It then calls one repository method and checks the outcome, either by count or by
 * reading the table directly through IBancoDeDadosParaTeste.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;

/// <summary>
/// Tests in one xUnit collection share the fixture and do not run in parallel, so they never race
/// over this table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsEmpresaEmailPorProjeto(TesteFixture fixture)
{
    #region Constantes

    private const string Tabela = "IV_IB_EmpresaEmailPorProjeto";
    private const string BancoDeDadosDaEmpresaUm = "EMPRESA_1";
    private const int QuantidadeDeEmailsParaTeste = 3;

    #endregion

    #region Propriedades e referências

    private readonly ITodasAsEmpresaEmailPorProjeto _repositorio = fixture.Provider.GetRequiredService<ITodasAsEmpresaEmailPorProjeto>();
    private readonly IBancoDeDadosParaTeste _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    /// <summary>
    /// Every direct read, insert and clear in this class targets this addon database.
    /// </summary>
    private readonly string _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;

    #endregion

    #region Obter

    [Fact]
    public void Deve_obter_emails_por_empresa_e_projetos()
    {
        Inserir();

        var emails = _repositorio.ObterPor(BancoDeDadosDaEmpresaUm, ["P2"]);

        // The seed data must hold exactly one EMPRESA_1 row with project P2.
        Assert.Single(emails);

        // The expected row is read straight from the table, so the check does not go through the
        // repository under test.
        var objetoEsperado = _banco.ObterPor<EmpresaEmailPorProjeto>(x => x.BancoDeDadosDaEmpresa == BancoDeDadosDaEmpresaUm && x.Projeto == "P2", _bancoDoAddon);

        ValidarEmail(objetoEsperado, emails.First());
    }

    [Fact]
    public void Deve_obter_todos_os_emails()
    {
        Inserir();
        var emails = _repositorio.ObterTodos();

        Assert.Equal(QuantidadeDeEmailsParaTeste, emails.Count);
    }

    [Fact]
    public void Deve_obter_todos_os_emails_da_empresa()
    {
        Inserir();
        var emails = _repositorio.ObterTodosPor(BancoDeDadosDaEmpresaUm);

        // Two of the three seeded rows belong to EMPRESA_1.
        Assert.Equal(2, emails.Count);
    }

    #endregion

    #region Métodos de persistência

    [Fact]
    public void Deve_incluir_emails()
    {
        var emails = ObterTipados();
        // Rows are read from the seeded table first; their Id is reset to 0 so they are passed to
        // Incluir as new rows.
        emails.ForEach(x => x.Id = 0);

        // Clearing after the read leaves the table empty, so the final count of 3 comes only from
        // Incluir.
        Limpar();

        _repositorio.Incluir([.. emails]);

        Assert.Equal(QuantidadeDeEmailsParaTeste, _banco.ObterTodos<EmpresaEmailPorProjeto>(_bancoDoAddon).Count);
    }

    [Fact]
    public void Deve_atualizar_emails()
    {
        var email = ObterTipados().First();
        var id = email.Id;

        email.Contato = "Atualizado";

        _repositorio.Atualizar([email]);

        Assert.Equal("Atualizado", _banco.ObterPor<EmpresaEmailPorProjeto>(x => x.Id == id, _bancoDoAddon).Contato);
    }

    [Fact]
    public void Deve_remover_emails()
    {
        var email = ObterTipados().First();
        var id = email.Id;

        _repositorio.Remover([email]);

        // ObterPor returns null when no row matches the Id.
        Assert.Null(_banco.ObterPor<EmpresaEmailPorProjeto>(x => x.Id == id, _bancoDoAddon));
    }

    #endregion

    #region Privados

    private void ValidarEmail(EmpresaEmailPorProjeto objetoEsperado, EmpresaEmailPorProjeto objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
        Assert.Equal(objetoEsperado.BancoDeDadosDaEmpresa, objetoDoBanco.BancoDeDadosDaEmpresa);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.Contato, objetoDoBanco.Contato);
        Assert.Equal(objetoEsperado.Email, objetoDoBanco.Email);
    }

    /// <summary>
    /// Reseeds first, so the returned rows carry the Ids stored in the table, which the update and
    /// remove tests use to reread their row.
    /// </summary>
    private List<EmpresaEmailPorProjeto> ObterTipados()
    {
        Inserir();

        return _banco.ObterTodos<EmpresaEmailPorProjeto>(_bancoDoAddon);
    }

    private void Inserir()
    {
        // Clearing first keeps the row count at exactly QuantidadeDeEmailsParaTeste, whatever an
        // earlier test left behind.
        Limpar();
        _banco.Inserir(Tabela, DadosDeEmpresaEmailPorProjetoParaTeste.ObterEmailsParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

    #endregion
}
