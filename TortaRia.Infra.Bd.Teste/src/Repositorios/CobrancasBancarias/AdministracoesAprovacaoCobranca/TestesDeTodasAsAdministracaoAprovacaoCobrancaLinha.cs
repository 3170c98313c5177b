/*
 * Checks the repository for approval-administration lines against a real test database. Each test
 * empties the table, seeds rows either through the repository or directly through the test
 * database helper, calls one repository operation, then reads the table back through the helper to
 * judge the effect. Reading back through the helper keeps the checks independent of the
 * repository's own queries. The repository, the helper and the database name all come from the
 * fixture's service provider.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.AdministracoesAprovacaoCobranca;

/// <summary>
/// Tests in one xUnit collection run one at a time, so clearing and reseeding this shared table
/// does not race with the other tests in it.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsAdministracaoAprovacaoCobrancaLinha
{
    /// <summary>
    /// Direct inserts and clearing use this name, so it must be the table the repository works on,
    /// or seeded rows would never reach it.
    /// </summary>
    private const string Tabela = "IV_IB_AdministracaoAprovacaoCobrancaLinha";

    private readonly ITodasAsAdministracaoAprovacaoCobrancaLinha _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsAdministracaoAprovacaoCobrancaLinha(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsAdministracaoAprovacaoCobrancaLinha>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Every helper call gets this name, so seeding, clearing and reading all target the same
        // database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_adicionar_linhas()
    {
        // Clearing first makes the count exact: the expected count of 1 only holds if the table
        // started empty.
        LimparTabela();
        var linha = DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinha(10, "ana", 1000m);

        _repositorio.Adicionar([linha]);

        var quantidade = _banco.ObterTodos<AdministracaoAprovacaoCobrancaLinha>(_bancoDoAddon).Count;
        Assert.Equal(1, quantidade);
    }

    [Fact]
    public void Deve_obter_linhas_por_administracao()
    {
        LimparTabela();
        // Two rows share administration 10 and one belongs to 20, so the query has a row it must
        // leave out.
        _banco.Inserir(
            Tabela,
            [
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "ana", 1000m),
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "bia", 2000m),
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(20, "caio", 3000m)]
            ,
            _bancoDoAddon);
        // Expected rows are read from the table rather than built in code, so the comparison uses
        // the values as stored, including Codigo.
        var esperados = _banco.ObterTodos<AdministracaoAprovacaoCobrancaLinha>(_bancoDoAddon)
            .Where(x => x.AdmAprovacaoCobrancaId == 10)
            .OrderBy(x => x.Usuario)
            .ToList();

        // Both lists are sorted by Usuario, so the pairs compared by index line up without relying
        // on the repository's order.
        var doBanco = _repositorio.ObterPor(10).OrderBy(x => x.Usuario).ToList();

        // A count of 2 shows the row under administration 20 was excluded.
        Assert.Equal(2, doBanco.Count);
        ValidarAdministracaoAprovacaoCobrancaLinha(esperados[0], doBanco[0]);
        ValidarAdministracaoAprovacaoCobrancaLinha(esperados[1], doBanco[1]);
    }

    [Fact]
    public void Deve_atualizar_linhas()
    {
        LimparTabela();
        _banco.Inserir(
            Tabela,
            [
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "ana", 1000m),
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "bia", 2000m)
            ],
            _bancoDoAddon);

        // Rows are loaded from the table so they carry their stored keys; both limits then become
        // 1500 before the update.
        var linhasDoBanco = _banco
            .ObterTodos<AdministracaoAprovacaoCobrancaLinha>(_bancoDoAddon)
            .Where(x => x.AdmAprovacaoCobrancaId == 10)
            .ToList();
        linhasDoBanco.ForEach(x => x.ValorLimite = 1500m);

        _repositorio.Atualizar(linhasDoBanco);

        var atualizadas = _banco.ObterTodos<AdministracaoAprovacaoCobrancaLinha>(_bancoDoAddon)
            .Where(x => x.AdmAprovacaoCobrancaId == 10);
        Assert.All(atualizadas, x => Assert.Equal(1500m, x.ValorLimite));
    }

    [Fact]
    public void Deve_remover_linhas_informadas()
    {
        LimparTabela();
        _banco.Inserir(
            Tabela,
            DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "ana", 1000m),
            _bancoDoAddon);

        // The row is read back to get the Codigo that the removal and the later lookup rely on.
        var linhaDoBanco = _banco.ObterPor<AdministracaoAprovacaoCobrancaLinha>(x =>
            x.AdmAprovacaoCobrancaId == 10 && x.Usuario == "ana", _bancoDoAddon);

        _repositorio.RemoverPor([linhaDoBanco]);

        var consultada = _banco.ObterPor<AdministracaoAprovacaoCobrancaLinha>(
            x => x.Codigo == linhaDoBanco.Codigo, _bancoDoAddon);
        // A null lookup by the old Codigo is the sign that the row was deleted.
        Assert.Null(consultada);
    }

    [Fact]
    public void Deve_remover_linhas_por_administracao()
    {
        LimparTabela();
        _banco.Inserir(
            Tabela,
            [
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(10, "ana", 1000m),
                DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste.ObterLinhaParaInsercao(20, "caio", 3000m)
            ],
            _bancoDoAddon);

        // This overload removes by administration id instead of by row objects.
        _repositorio.RemoverPor(10);

        var restantes = _banco.ObterTodos<AdministracaoAprovacaoCobrancaLinha>(_bancoDoAddon);
        Assert.DoesNotContain(restantes, x => x.AdmAprovacaoCobrancaId == 10);
    }

    /// <summary>
    /// Compares key, user, limit and administration id, so a mismatch in any stored column fails
    /// the test.
    /// </summary>
    private static void ValidarAdministracaoAprovacaoCobrancaLinha(
        AdministracaoAprovacaoCobrancaLinha esperado,
        AdministracaoAprovacaoCobrancaLinha doBanco)
    {
        Assert.Equal(esperado.Codigo, doBanco.Codigo);
        Assert.Equal(esperado.Usuario, doBanco.Usuario);
        Assert.Equal(esperado.ValorLimite, doBanco.ValorLimite);
        Assert.Equal(esperado.AdmAprovacaoCobrancaId, doBanco.AdmAprovacaoCobrancaId);
    }

    /// <summary>
    /// Called at the start of each test rather than at the end, so rows left by a failed test are
    /// removed before the next one seeds.
    /// </summary>
    private void LimparTabela() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
