/*
 * Integration tests for the import repository, run against a real table. Each test resets the
 * table, either with Preparar (clear, then insert the three seed rows) or with Limpar alone. It
 * then reads rows directly through the test database helper to learn their generated codes, calls
 * the repository, and checks counts or compares fields. Services come from the shared fixture, and
 * the xUnit collection keeps this class from running in parallel with others in the same
 * collection.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ImportacoesBoletos;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletosImportacao
{
    /// <summary>
    /// Both the clearing and the seeding use this table name, so it must be the table the
    /// repository reads and writes.
    /// </summary>
    private const string Tabela = $"IV_IB_BoletosImportacao";

    private readonly ITodosOsBoletosImportacao _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// This database name goes to every helper call, so direct reads and writes target the add-on's
    /// database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsBoletosImportacao(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletosImportacao>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_todas_as_importacoes()
    {
        Preparar();

        var lista = _repositorio.ObterTodos();

        // The expected count is the three rows inserted by Preparar.
        Assert.Equal(3, lista.Count);
    }

    [Fact]
    public void Deve_obter_importacao_pelo_codigo()
    {
        Preparar();
        // The database generates codes on insert, so the test finds the row by file name to learn
        // its code.
        var importacao = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);

        var doBanco = _repositorio.ObterPor(importacao.Codigo);

        ValidarImportacao(importacao, doBanco);
    }

    [Fact]
    public void Deve_obter_importacao_pelo_nome_do_arquivo_ignorando_maiusculas_e_minusculas()
    {
        Preparar();
        var importacao = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-02.csv", _bancoDoAddon);

        // The argument is in upper case while the stored name is lower case, so a match proves the
        // comparison ignores case.
        var doBanco = _repositorio.ObterPor("BOLETOS-02.CSV");

        ValidarImportacao(importacao, doBanco);
    }

    [Fact]
    public void Deve_obter_importacoes_pela_data()
    {
        Preparar();

        // The second and third seed rows share this date, and the first is a day earlier, so the
        // expected count is 2.
        var lista = _repositorio.ObterPor(new DateTime(2026, 8, 11));

        Assert.Equal(2, lista.Count);
    }

    [Fact]
    public void Deve_obter_importacoes_pelo_status()
    {
        Preparar();

        // The first and third seed rows are EmAberto and the second is Erro.
        var lista = _repositorio.ObterPor(StatusBoletoImportacaoEnum.EmAberto);

        Assert.Equal(2, lista.Count);
    }

    [Fact]
    public void Deve_obter_importacoes_pelos_codigos_e_status()
    {
        Preparar();
        var primeira = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);
        var terceira = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-03.csv", _bancoDoAddon);

        // Both codes belong to EmAberto rows, so both survive the combined code and status filter.
        var lista = _repositorio.ObterPor([primeira.Codigo, terceira.Codigo], StatusBoletoImportacaoEnum.EmAberto);

        Assert.Equal(2, lista.Count);
        Assert.Contains(lista, x => x.Codigo == primeira.Codigo);
        Assert.Contains(lista, x => x.Codigo == terceira.Codigo);
    }

    [Fact]
    public void Deve_obter_todas_as_importacoes_do_status_quando_lista_de_codigos_estiver_vazia()
    {
        Preparar();

        // An empty code list leaves only the status filter, which gives the same two rows as the
        // status-only test.
        var lista = _repositorio.ObterPor([], StatusBoletoImportacaoEnum.EmAberto);

        Assert.Equal(2, lista.Count);
    }

    [Fact]
    public void Deve_incluir_importacao()
    {
        // The table is only cleared, because the row under test is read back by the code that
        // Incluir returns.
        Limpar();
        var importacao = DadosDeBoletosImportacaoParaTeste.ObterBoletosImportacao();

        var codigo = _repositorio.Incluir(importacao);

        Assert.True(codigo > 0);

        var doBanco = _banco.ObterPor<BoletosImportacao>(x => x.Codigo == codigo, _bancoDoAddon);
        // The generated code is copied into the expected object so that ValidarImportacao's code
        // comparison can pass.
        importacao.Codigo = codigo;
        ValidarImportacao(importacao, doBanco);
    }

    [Fact]
    public void Deve_atualizar_importacao()
    {
        Preparar();
        var importacaoParaAtualizar = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);
        // Only the user changes; rereading the row by code confirms the change was saved.
        importacaoParaAtualizar.NomeUsuario = "usuario-atualizado";

        _repositorio.Atualizar(importacaoParaAtualizar);

        var doBanco = _banco.ObterPor<BoletosImportacao>(x => x.Codigo == importacaoParaAtualizar.Codigo, _bancoDoAddon);
        ValidarImportacao(importacaoParaAtualizar, doBanco);
    }

    [Fact]
    public void Deve_remover_importacao()
    {
        Preparar();
        var importacaoParaRemover = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);

        _repositorio.Remover(importacaoParaRemover);

        // The check reads the table directly instead of through the repository under test.
        Assert.DoesNotContain(_banco.ObterTodos<BoletosImportacao>(_bancoDoAddon), x => x.Codigo == importacaoParaRemover.Codigo);
    }

    [Fact]
    public void Deve_remover_importacao_pelo_codigo()
    {
        Preparar();
        var importacaoParaRemover = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);

        _repositorio.RemoverPor(importacaoParaRemover.Codigo);

        Assert.DoesNotContain(_banco.ObterTodos<BoletosImportacao>(_bancoDoAddon), x => x.Codigo == importacaoParaRemover.Codigo);
    }

    [Fact]
    public void Deve_remover_importacoes_pelos_codigos()
    {
        Preparar();
        var primeira = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-01.csv", _bancoDoAddon);
        var segunda = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-02.csv", _bancoDoAddon);
        var terceira = _banco.ObterPor<BoletosImportacao>(x => x.NomeArquivo == "boletos-03.csv", _bancoDoAddon);

        // The first two rows are removed, so the third must be the only one left.
        _repositorio.RemoverPor([primeira.Codigo, segunda.Codigo]);
        var resultado = _banco.ObterTodos<BoletosImportacao>(_bancoDoAddon);

        Assert.Single(resultado);
        Assert.Equal(terceira.Codigo, resultado.First().Codigo);
    }

    /// <summary>
    /// Compares every stored field, checking the status both as its code and as its enum.
    /// </summary>
    private void ValidarImportacao(BoletosImportacao esperada, BoletosImportacao doBanco)
    {
        Assert.Equal(esperada.Codigo, doBanco.Codigo);
        Assert.Equal(esperada.DataImportacao, doBanco.DataImportacao);
        Assert.Equal(esperada.NomeArquivo, doBanco.NomeArquivo);
        Assert.Equal(esperada.NomeUsuario, doBanco.NomeUsuario);
        Assert.Equal(esperada.CodigoStatus, doBanco.CodigoStatus);
        Assert.Equal(esperada.StatusEnum, doBanco.StatusEnum);
    }

    /// <summary>
    /// Clearing before inserting keeps the counts exact, whatever earlier tests left in the table.
    /// </summary>
    private void Preparar()
    {
        Limpar();

        _banco.Inserir(Tabela, DadosDeBoletosImportacaoParaTeste.ObterImportacoesParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
