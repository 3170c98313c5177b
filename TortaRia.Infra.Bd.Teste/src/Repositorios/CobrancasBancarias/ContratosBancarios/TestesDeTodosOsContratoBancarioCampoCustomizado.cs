/*
 * Integration tests for the bank-contract custom-field repository, run against the addon database
 * taken from the shared fixture. Each test resets table IV_IB_ContractBankData at its start,
 * either emptying it with Limpar or emptying and seeding it with Preparar. It then calls one
 * repository method and checks the outcome, either through the repository or by reading rows
 * directly through the test database helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using DadosCampoCustomizado = System.Collections.Generic.Dictionary<string, object>;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// Tests in one xUnit collection share the fixture and do not run in parallel, which matters
/// because every test here clears and rewrites the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioCampoCustomizado
{
    private const string Tabela = "IV_IB_ContractBankData";
    private readonly ITodosOsContratoBancarioCampoCustomizado _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsContratoBancarioCampoCustomizado(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioCampoCustomizado>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Name of the addon database; each direct read, insert and clear below targets it.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_campos_pelo_contrato()
    {
        Preparar();

        var campos = _repositorio.ObterTodosPor(10);

        // The assertions expect the seed data to give contract 10 two fields, one of them Convênio
        // with value 123456; a Codigo above zero shows the field was read back from a stored row.
        Assert.Equal(2, campos.Count);
        var campo = Assert.Single(campos, x => x.Descricao == "Convênio");
        Assert.True(campo.Codigo > 0);
        Assert.Equal(10, campo.ContratoCodigo);
        Assert.Equal("123456", campo.Valor);
    }

    [Fact]
    public void Deve_incluir_campos()
    {
        // The table is only cleared, not seeded, so after the insert exactly one row for contract
        // 30 can exist.
        Limpar();

        var campos = new List<ContratoBancarioCampoCustomizado>
        {
            new ContratoBancarioCampoCustomizado { ContratoCodigo = 30, Descricao = "Código", Valor = "ABC" }
        };

        _repositorio.Incluir(campos);

        var campoObtido = _banco.ObterTodos<ContratoBancarioCampoCustomizado>(_bancoDoAddon).Where(x => x.ContratoCodigo == 30).ToList();
        Assert.Single(campoObtido);
        Assert.Equal("ABC", campoObtido.First().Valor);
    }

    [Fact]
    public void Deve_atualizar_campos()
    {
        Preparar();

        // ObterPor expects a single seeded field for contract 20, which
        // Deve_remover_campos_pelo_contrato also asserts.
        var campo = _banco.ObterPor<ContratoBancarioCampoCustomizado>(x => x.ContratoCodigo == 20, _bancoDoAddon);
        campo.Valor = "020";

        _repositorio.Atualizar(new List<ContratoBancarioCampoCustomizado> { campo });

        // The row is read again by Codigo, so the check looks at the same row the update targeted.
        var campoObtido = _banco.ObterPor<ContratoBancarioCampoCustomizado>(x => x.Codigo == campo.Codigo, _bancoDoAddon);
        Assert.Equal("020", campoObtido.Valor);
    }

    [Fact]
    public void Deve_remover_campos()
    {
        Preparar();

        var campo = _banco.ObterPor<ContratoBancarioCampoCustomizado>(x => x.ContratoCodigo == 20, _bancoDoAddon);

        _repositorio.Remover(new List<ContratoBancarioCampoCustomizado> { campo });

        Assert.Null(_banco.ObterPor<ContratoBancarioCampoCustomizado>(x => x.Codigo == campo.Codigo, _bancoDoAddon));
    }

    [Fact]
    public void Deve_remover_campos_pelo_contrato()
    {
        Preparar();

        _repositorio.Remover(10);

        Assert.Empty(_repositorio.ObterTodosPor(10));
        // The field of contract 20 is still there, showing that removal by contract code affects
        // only that contract.
        Assert.Single(_repositorio.ObterTodosPor(20));
    }

    private void Preparar()
    {
        Limpar();
        foreach (var campoCustomizado in DadosDeContratoBancarioParaTeste.ObterCamposCustomizados())
            _banco.Inserir(Tabela, campoCustomizado, _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
