/*
 * Integration tests for the contract layout repository, run against the company database through
 * the shared test fixture. Each test first resets the layout table, either emptying it or
 * refilling it from the shared seed rows. It then calls one repository method and checks the
 * outcome by reading the table directly with the test database helper. The repository is built by
 * hand so that its addon database is the logged company's database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// Tests in one xUnit collection do not run in parallel with each other, which matters because they
/// clear and refill the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioLayout
{
    private const string Tabela = "IV_IB_ContractBankLayout";
    private readonly ITodosOsContratoBancarioLayout _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsContratoBancarioLayout(TesteFixture fixture)
    {
        var empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        var mapeamento = fixture.Provider.GetRequiredService<MapeamentoCache>();
        // The addon database name is set to the company database, so the repository works on the
        // same database the test helper reads.
        _repositorio = new TodosOsContratoBancarioLayout(fixture.Provider.GetRequiredService<IControleDeTransacao>(), new BancoDeDadosAddon { BancoDeDados = empresaLogada.CompanyDb }, mapeamento);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_layout_pelo_codigo()
    {
        Preparar();

        var layout = _repositorio.ObterPor(10);

        // The expected values are those of the seed row with Id 10 in ObterLayouts, so changing
        // that seed data breaks these asserts.
        Assert.Equal(10, layout.Id);
        Assert.Equal([1, 2, 3], layout.Layout);
        Assert.Equal([4, 5], layout.LayoutVerso);
        Assert.False(layout.UsaQuery);
        Assert.Equal("SELECT 1", layout.Query);
    }

    [Fact]
    public void Deve_incluir_layout()
    {
        // The table is only emptied, not seeded, so the explicit Id 30 cannot collide with an
        // existing row.
        Limpar();

        _repositorio.Incluir(new ContratoBancarioLayout
        {
            Id = 30,
            Layout = [1],
            LayoutVerso = [2],
            UsaQuery = true,
            Query = "SELECT 30"
        });

        Assert.Equal("SELECT 30", _banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 30)!.Query);
    }

    [Fact]
    public void Deve_atualizar_layout()
    {
        Preparar();
        var layout = _banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 20)!;
        layout.Query = "SELECT atualizado";

        _repositorio.Atualizar(layout);

        Assert.Equal("SELECT atualizado", _banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 20)!.Query);
    }

    [Fact]
    public void Deve_remover_layout()
    {
        Preparar();
        var layout = _banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 20)!;

        _repositorio.Remover(layout);

        Assert.Null(_banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 20));
    }

    [Fact]
    public void Deve_remover_layout_pelo_codigo()
    {
        Preparar();

        _repositorio.Remover(10);

        Assert.Null(_banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 10));
        // Row 20 must survive, showing that the delete by code touches only the matching row.
        Assert.NotNull(_banco.ObterPor<ContratoBancarioLayout>(x => x.Id == 20));
    }

    /// <summary>
    /// Clears the table before inserting so that rows left by earlier tests cannot cause duplicate
    /// keys or extra matches.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        foreach (var linha in DadosDeContratoBancarioParaTeste.ObterLayouts())
            _banco.Inserir(Tabela, linha);
    }

    private void Limpar() => _banco.LimparTabela(Tabela);
}
