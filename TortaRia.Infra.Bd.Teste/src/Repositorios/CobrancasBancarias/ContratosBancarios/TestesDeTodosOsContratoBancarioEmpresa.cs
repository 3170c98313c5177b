/*
 * Integration tests for the repository that links bank contracts to companies, run against a real
 * database table. Each test either seeds the table with Preparar or empties it with Limpar, then
 * calls one repository method. Results are checked through the repository itself or by reading the
 * row back with the test database helper, which looks at what was stored without going through the
 * repository's queries. The expected counts depend on the seed rows that Preparar inserts.
 */
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using System.Linq.Expressions;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so tests that clear and reseed tables
/// don't interfere with each other.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioEmpresa
{
    /// <summary>
    /// Table name used only by Preparar and Limpar, which write to it directly and bypass the
    /// repository.
    /// </summary>
    private const string Tabela = "IV_IB_ContractBankCompany";
    private readonly ITodosOsContratoBancarioEmpresa _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Database name passed to every helper call, so the direct reads and writes all target that
    /// database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsContratoBancarioEmpresa(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioEmpresa>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    #region ObterTodosPor

    [Fact]
    public void Deve_obter_empresas_pelo_contrato()
    {
        Preparar();

        var todos = _repositorio.ObterTodosPor(10);

        // Assumes the seed data links exactly two companies to contract 10.
        Assert.Equal(2, todos.Count);
    }
    #endregion

    #region ObterPor

    [Fact]
    public void Deve_obter_empresa_pelo_contrato_e_empresa()
    {
        Preparar();

        var todos = _repositorio.ObterPor(10, 2);

        Assert.Equal(10, todos.ContratoCodigo);
        Assert.Equal(2, todos.EmpresaCodigo);
        Assert.Equal("PIX", todos.FormaDePagamentoCodigo);
        Assert.Equal("1.01.03", todos.ContaContabilParaBaixa);
        Assert.Equal("4.01.02", todos.ContaContabilParaDesconto);
        Assert.Equal("5678", todos.AgenciaBanco);
        Assert.Equal("98765-4", todos.ContaBanco);
        Assert.Equal("1.01.04", todos.ContaContabilBanco);
    }
    #endregion

    #region ObterTodosPorEmpresaEFormaDePagamento

    [Fact]
    public void Deve_obter_contratos_pela_empresa_e_forma_de_pagamento()
    {
        Preparar();

        // This overload takes a company code and a payment form code, and expects two seed rows
        // for company 1 with BOL.
        var todos = _repositorio.ObterTodosPor(1, "BOL");

        Assert.Equal(2, todos.Count);
    }
    #endregion

    #region Incluir

    [Fact]
    public void Deve_incluir_empresas()
    {
        // Only clears the table, so the inserted row is the only one and can't collide with a
        // seeded key.
        Limpar();

        _repositorio.Incluir(
        [
            new()
            {
                ContratoCodigo = 30,
                EmpresaCodigo = 3,
                FormaDePagamentoCodigo = "PIX",
                ContaBanco = "123"
            }
        ]);

        var registro = _banco.ObterPor<ContratoBancarioEmpresa>(x =>
            x.ContratoCodigo == 30 && x.EmpresaCodigo == 3, _bancoDoAddon);
        Assert.Equal("123", registro.ContaBanco);
    }
    #endregion

    #region Atualizar

    [Fact]
    public void Deve_atualizar_empresas()
    {
        Preparar();
        // Loads the stored row first, so the update sends its current values with only ContaBanco
        // changed.
        var registro = _banco.ObterPor<ContratoBancarioEmpresa>(x =>
            x.ContratoCodigo == 20 && x.EmpresaCodigo == 1, _bancoDoAddon);
        registro.ContaBanco = "atualizada";

        _repositorio.Atualizar([registro]);

        var alterado = _banco.ObterPor<ContratoBancarioEmpresa>(x =>
            x.ContratoCodigo == 20 && x.EmpresaCodigo == 1, _bancoDoAddon);
        Assert.Equal("atualizada", alterado.ContaBanco);
    }
    #endregion

    #region Remover

    [Fact]
    public void Deve_remover_empresas()
    {
        Preparar();
        var registro = _banco.ObterPor<ContratoBancarioEmpresa>(x =>
            x.ContratoCodigo == 20 && x.EmpresaCodigo == 1, _bancoDoAddon);

        _repositorio.Remover([registro]);

        Assert.Null(_banco.ObterPor<ContratoBancarioEmpresa>(x =>
            x.ContratoCodigo == 20 && x.EmpresaCodigo == 1, _bancoDoAddon));
    }

    [Fact]
    public void Deve_remover_empresas_pelo_contrato()
    {
        Preparar();

        // The int overload deletes by contract. The Single check on contract 20 shows that rows of
        // other contracts survive, which assumes the seed data has one row for contract 20.
        _repositorio.Remover(10);

        Assert.Empty(_repositorio.ObterTodosPor(10));
        Assert.Single(_repositorio.ObterTodosPor(20));
    }
    #endregion

    #region Preparar/Limpar
    /// <summary>
    /// Empties the table and reinserts the seed rows, so each test starts from the same data
    /// whatever earlier tests left behind.
    /// </summary>
    private void Preparar()
    {
        Limpar();

        foreach (var item in DadosDeContratoBancarioParaTeste.ObterEmpresas())
            _banco.Inserir(Tabela, item, _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
    #endregion
}
