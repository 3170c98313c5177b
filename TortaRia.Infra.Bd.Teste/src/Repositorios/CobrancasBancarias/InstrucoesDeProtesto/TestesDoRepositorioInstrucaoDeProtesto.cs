/*
 * Integration tests for the protest-instruction repository, run against a real test database. Each
 * test resets the table, acts through the repository, then reads the rows back through the
 * separate test-database helper, so the result is checked without relying on the repository's own
 * reads. Preparar clears and seeds the table; the include test only clears it, because it writes
 * its own row. The fixture supplies both services and the add-on database name, which every helper
 * call passes to reach the right database.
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
using MeldeVel.Dominio.Comum.ListaDeSelecao;

/// <summary>
/// Sharing this xUnit collection with the migration and other repository tests makes them run one
/// at a time, which the table wipes in Preparar depend on.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioInstrucaoDeProtesto
{
    /// <summary>
    /// Physical table name given to the helper's clear and insert calls; it must be the table the
    /// repository reads and writes for InstrucaoDeProtesto.
    /// </summary>
    private const string Tabela = "IV_IB_InstructionProtest";
    /// <summary>
    /// Tests find seeded rows by these descriptions, because the tests never fix the codes
    /// themselves.
    /// </summary>
    private const string DescricaoProtestar = "Protestar";
    private const string DescricaoNaoProtestar = "Nao protestar";

    /// <summary>
    /// Value written by the update test; the assertion proves the update only if it differs from
    /// the seeded days of the row it changes.
    /// </summary>
    private const int DiasAtualizados = 7;
    private readonly ITodasAsInstrucaoDeProtesto _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDoRepositorioInstrucaoDeProtesto(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsInstrucaoDeProtesto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_todas_as_instrucoes()
    {
        Preparar();

        var instrucoes = _repositorio.ObterTodas();

        // The seed data is expected to hold exactly two instructions.
        Assert.Equal(2, instrucoes.Count);
    }

    [Fact]
    public void Deve_obter_instrucao_por_codigo()
    {
        Preparar();

        var instrucao = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Descricao == DescricaoProtestar, _bancoDoAddon);

        var doBanco = _repositorio.ObterPor(instrucao.Codigo);

        ValidarInstrucaoDeProtesto(instrucao, doBanco);
    }

    [Fact]
    public void Deve_pesquisar_para_lista_de_selecao()
    {
        Preparar();

        var instrucao = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Descricao == DescricaoNaoProtestar, _bancoDoAddon);

        // Seen through the selection-list interface, the repository exposes the ObterPor overload
        // that filters by a property name and a value, instead of the one taking a code.
        ITodasListaDeSelecao<InstrucaoDeProtesto> repositorioListaDeSelecao = _repositorio;

        var lista = repositorioListaDeSelecao.ObterPor("Descricao", DescricaoNaoProtestar);

        Assert.Single(lista);
        ValidarInstrucaoDeProtesto(instrucao, lista.First());
    }

    [Fact]
    public void Deve_incluir_instrucao()
    {
        var instrucao = DadosDeInstrucaoDeProtestoParaTeste
            .ObterInstrucaoDeProtesto(DescricaoProtestar, 5, true, true, false);

        // The table is cleared and not seeded, so Assert.Single shows that exactly one row was
        // written.
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        _repositorio.Incluir([instrucao]);

        var doBanco = _banco.ObterTodos<InstrucaoDeProtesto>(_bancoDoAddon);

        Assert.Single(doBanco);
        ValidarInstrucaoDeProtesto(instrucao, doBanco.First());
    }

    [Fact]
    public void Deve_atualizar_instrucao()
    {
        Preparar();

        var instrucaoIncluida = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Descricao == DescricaoProtestar, _bancoDoAddon);

        instrucaoIncluida.Dias = DiasAtualizados;

        _repositorio.Atualizar([instrucaoIncluida]);

        var doBanco = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Codigo == instrucaoIncluida.Codigo, _bancoDoAddon);

        Assert.Equal(DiasAtualizados, doBanco.Dias);
    }

    [Fact]
    public void Deve_remover_instrucao()
    {
        Preparar();

        var instrucaoAntiga = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Descricao == DescricaoProtestar, _bancoDoAddon);

        _repositorio.Remover([instrucaoAntiga]);

        var doBanco = _banco
            .ObterPor<InstrucaoDeProtesto>(x => x.Codigo == instrucaoAntiga.Codigo, _bancoDoAddon);

        // A null read shows that the row with that code no longer exists.
        Assert.Null(doBanco);
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        _banco.Inserir(Tabela, DadosDeInstrucaoDeProtestoParaTeste
            .ObterInstrucoesParaTeste(), _bancoDoAddon);
    }

    /// <summary>
    /// Codigo is only checked to be positive, not equal, so the comparison also holds when the
    /// expected object was built in memory and never read back.
    /// </summary>
    private static void ValidarInstrucaoDeProtesto(InstrucaoDeProtesto esperada, InstrucaoDeProtesto doBanco)
    {
        Assert.True(doBanco.Codigo > 0);
        Assert.Equal(esperada.Descricao, doBanco.Descricao);
        Assert.Equal(esperada.Dias, doBanco.Dias);
        Assert.Equal(esperada.ProtestarEmDiaUtil, doBanco.ProtestarEmDiaUtil);
        Assert.Equal(esperada.MensagemDeProtesto, doBanco.MensagemDeProtesto);
        Assert.Equal(esperada.NaoProtesta, doBanco.NaoProtesta);
    }
}
