/*
 * Integration tests for the repository of partner protest instructions, whose rows tie a contract,
 * a partner code and a protest-instruction id together. The tests follow the same pattern as the
 * plain instruction tests: reset the table, act through the repository, then read back through the
 * test-database helper. The constants describe what the seed data must contain. Contract 10 has
 * two rows, instruction id 2 appears once under it, and the target partner has a single row under
 * it.
 */
using System;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.InstrucoesDeProtesto;

using System.Linq.Expressions;

/// <summary>
/// Same collection as the other repository tests, so the shared test database is never wiped by two
/// classes at once.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioInstrucaoDeProtestoDoParceiro
{
    /// <summary>
    /// Table cleared and seeded by Preparar; it must be the one the repository maps
    /// InstrucaoDeProtestoDoParceiro to.
    /// </summary>
    private const string Tabela = "IV_IB_InstructionProtestPartner";
    private const int ContratoId = 10;
    private const string ParceiroCodigoAlvo = "C000001";
    /// <summary>
    /// Instruction id that, together with the contract and the target partner, identifies one
    /// seeded row.
    /// </summary>
    private const int InstrucaoProtestoIdDoAlvo = 1;
    /// <summary>
    /// Expected to occur in exactly one seeded row for the contract.
    /// </summary>
    private const int InstrucaoProtestoIdComUmaOcorrencia = 2;
    private const string NomeAtualizado = "Atualizado";
    private readonly ITodasAsInstrucaoDeProtestoDoParceiro _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDoRepositorioInstrucaoDeProtestoDoParceiro(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsInstrucaoDeProtestoDoParceiro>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_por_contrato()
    {
        Preparar();

        var resultado = _repositorio.ObterTodasPor(ContratoId);

        Assert.Equal(2, resultado.Count);
    }

    [Fact]
    public void Deve_obter_por_contrato_e_instrucao()
    {
        Preparar();

        // The (int, int) overload filters by contract and instruction id, while the (int, string)
        // overload used below filters by contract and partner code.
        var resultado = _repositorio.ObterTodasPor(ContratoId, InstrucaoProtestoIdComUmaOcorrencia);

        Assert.Single(resultado);
    }

    [Fact]
    public void Deve_obter_por_contrato_e_parceiro()
    {
        Preparar();

        // The expected row is read straight from the database using all three keys, so the check
        // does not rely on repository reads.
        var instrucao = _banco.ObterPor<InstrucaoDeProtestoDoParceiro>(x =>
            x.ContratoId == ContratoId &&
            x.ParceiroCodigo == ParceiroCodigoAlvo &&
            x.InstrucaoProtestoId == InstrucaoProtestoIdDoAlvo, _bancoDoAddon);

        var doBanco = _repositorio.ObterTodasPor(ContratoId, ParceiroCodigoAlvo);

        Assert.Single(doBanco);
        ValidarInstrucaoDeProtestoDoParceiro(instrucao, doBanco.First());
    }

    [Fact]
    public void Deve_incluir_instrucao_do_parceiro()
    {
        var instrucao = DadosDeInstrucaoDeProtestoDoParceiroParaTeste.ObterInstrucaoDeProtestoDoParceiro(
            ContratoId, InstrucaoProtestoIdDoAlvo, ParceiroCodigoAlvo, "Cliente um", 1);

        // The table is only cleared, so the single row read afterwards must be the one the
        // repository inserted.
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        _repositorio.Incluir([instrucao]);

        var doBanco = _banco.ObterTodos<InstrucaoDeProtestoDoParceiro>(_bancoDoAddon);

        Assert.Single(doBanco);
        ValidarInstrucaoDeProtestoDoParceiro(instrucao, doBanco.First());
    }

    [Fact]
    public void Deve_atualizar_instrucao_do_parceiro()
    {
        Preparar();

        var instrucaoIncluida = _banco.ObterPor<InstrucaoDeProtestoDoParceiro>(x =>
            x.ContratoId == ContratoId &&
            x.ParceiroCodigo == ParceiroCodigoAlvo &&
            x.InstrucaoProtestoId == InstrucaoProtestoIdDoAlvo, _bancoDoAddon);

        instrucaoIncluida.ParceiroNome = NomeAtualizado;

        _repositorio.Atualizar([instrucaoIncluida]);

        // The row is read back by its own Codigo, so only the updated row is checked.
        var doBanco = _banco.ObterPor<InstrucaoDeProtestoDoParceiro>(x => x.Codigo == instrucaoIncluida.Codigo, _bancoDoAddon);

        Assert.Equal(NomeAtualizado, doBanco.ParceiroNome);
    }

    [Fact]
    public void Deve_remover_instrucao_do_parceiro()
    {
        Preparar();

        var instrucao = _banco.ObterPor<InstrucaoDeProtestoDoParceiro>(x =>
            x.ContratoId == ContratoId &&
            x.ParceiroCodigo == ParceiroCodigoAlvo &&
            x.InstrucaoProtestoId == InstrucaoProtestoIdDoAlvo, _bancoDoAddon);

        _repositorio.Remover([instrucao]);

        var doBanco = _banco.ObterPor<InstrucaoDeProtestoDoParceiro>(x => x.Codigo == instrucao.Codigo, _bancoDoAddon);

        // A null read shows that the row with that code was deleted.
        Assert.Null(doBanco);
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        _banco.Inserir(Tabela, DadosDeInstrucaoDeProtestoDoParceiroParaTeste
            .ObterInstrucoesParaTeste(), _bancoDoAddon);
    }

    /// <summary>
    /// Codigo is only checked to be positive, so this also works when the expected object was built
    /// in memory; the five remaining fields, including EmpresaId, must match exactly.
    /// </summary>
    private static void ValidarInstrucaoDeProtestoDoParceiro(InstrucaoDeProtestoDoParceiro esperada, InstrucaoDeProtestoDoParceiro doBanco)
    {
        Assert.True(doBanco.Codigo > 0);
        Assert.Equal(esperada.ContratoId, doBanco.ContratoId);
        Assert.Equal(esperada.EmpresaId, doBanco.EmpresaId);
        Assert.Equal(esperada.ParceiroCodigo, doBanco.ParceiroCodigo);
        Assert.Equal(esperada.ParceiroNome, doBanco.ParceiroNome);
        Assert.Equal(esperada.InstrucaoProtestoId, doBanco.InstrucaoProtestoId);
    }
}
