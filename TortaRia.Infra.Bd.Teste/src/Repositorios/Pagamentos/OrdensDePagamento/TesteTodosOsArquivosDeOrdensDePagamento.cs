/*
 * Integration tests for the repository that stores payment order files and their binary content,
 * run against a test database taken from the fixture's service provider. Each test first empties
 * the files table, then seeds a row either through the repository or directly through the test
 * database, calls one repository method and checks the result. The tests share that one table, so
 * every test depends on clearing it before seeding.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento;

/// <summary>
/// xUnit runs tests in the same collection one at a time, so one test's table clearing cannot wipe
/// rows another test is using.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsArquivosDeOrdensDePagamento
{
    private readonly ITodosOsArquivosDeOrdensDePagamento _todosOsArquivosDeOrdensDePagamento;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// The same table name is used both to clear the table and to insert rows directly, bypassing
    /// the repository.
    /// </summary>
    const string TabelaArquivo = "IV_IB_ArquivosDaOrdemDePagamento";

    /// <summary>
    /// Default one-byte content for seeded rows when the caller passes no binary.
    /// </summary>
    private static readonly byte[] DadosBinariosDePreenchimento = new byte[] { 0x01 };

    public TesteTodosOsArquivosDeOrdensDePagamento(TesteFixture fixture)
    {
        _todosOsArquivosDeOrdensDePagamento = fixture.Provider.GetRequiredService<ITodosOsArquivosDeOrdensDePagamento>()
            ?? throw new Exception("Serviço ITodosOsArquivosDeOrdensDePagamento não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Inserts straight into the table and reads the row back so the returned object carries the
    /// database-assigned Codigo and DataDeCriacao; Single() throws unless the table was emptied
    /// first and holds only this row.
    /// </summary>
    private ArquivoDaOrdemDePagamento IncluirArquivo(int codigoDaOrdemDePagamento = 1, string nomeDoArquivo = "remessa.txt", byte[]? binarioDoArquivo = null)
    {
        var valores = DadosDeArquivoDaOrdemDePagamentoParaTeste.ObterArquivoParaTeste(codigoDaOrdemDePagamento, nomeDoArquivo, binarioDoArquivo ?? DadosBinariosDePreenchimento);
        _banco.Inserir(TabelaArquivo, valores);
        return _banco.ObterTodos<ArquivoDaOrdemDePagamento>().Single();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_um_arquivo()
    {
        var dadosBinarios = new byte[] { 0x01, 0x02, 0x03 };
        _banco.LimparTabela(TabelaArquivo);

        var arquivo = DadosDeArquivoDaOrdemDePagamentoParaTeste.ObterArquivo(1, "remessa.txt");
        // Incluir returns the new file's code; any positive value counts as success here.
        var codarquivo = _todosOsArquivosDeOrdensDePagamento.Incluir(arquivo, dadosBinarios);

        Assert.True(codarquivo > 0);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_um_arquivo_sem_dados_binarios()
    {
        _banco.LimparTabela(TabelaArquivo);

        var arquivo = DadosDeArquivoDaOrdemDePagamentoParaTeste.ObterArquivo(1, "remessa.txt");
        // A null binary goes in, and the row read back must hold an empty array rather than null,
        // since Assert.Empty fails on null.
        var codigo = _todosOsArquivosDeOrdensDePagamento.Incluir(arquivo, null);

        var resultado = _banco.ObterPor<ArquivoDaOrdemDePagamento>(x => x.Codigo == codigo);
        Assert.Empty(resultado.BinarioDoArquivo);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_arquivos()
    {
        _banco.LimparTabela(TabelaArquivo);
        var arquivo = IncluirArquivo();

        var arquivos = _todosOsArquivosDeOrdensDePagamento.ObterTodos();

        Assert.Single(arquivos);
        ValidarArquivo(arquivo, arquivos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_arquivos_pela_ordem_de_pagamento()
    {
        _banco.LimparTabela(TabelaArquivo);
        // The row is seeded under order 5 so the query below must find it by that code rather than
        // by the default 1.
        var arquivo = IncluirArquivo(codigoDaOrdemDePagamento: 5);

        var arquivos = _todosOsArquivosDeOrdensDePagamento.ObterPor(5);

        Assert.Single(arquivos);
        ValidarArquivo(arquivo, arquivos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_arquivo_pelo_codigo()
    {
        _banco.LimparTabela(TabelaArquivo);
        var arquivo = IncluirArquivo();

        var resultado = _todosOsArquivosDeOrdensDePagamento.ObterPorCodigo(arquivo.Codigo);

        Assert.NotNull(resultado);
        ValidarArquivo(arquivo, resultado!);
    }

    [Fact]
    public void Deve_ser_possivel_obter_os_dados_binarios_do_arquivo()
    {
        var dadosEsperados = new byte[] { 0x01, 0x02, 0x03, 0x04 };
        _banco.LimparTabela(TabelaArquivo);
        // Four bytes that differ from the one-byte default show that the given content, not the
        // fill value, was stored and returned.
        var arquivo = IncluirArquivo(binarioDoArquivo: dadosEsperados);

        var resultado = _todosOsArquivosDeOrdensDePagamento.ObterDadosBinarios(arquivo.Codigo);

        Assert.Equal(dadosEsperados, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_remover_um_arquivo()
    {
        _banco.LimparTabela(TabelaArquivo);
        var arquivo = IncluirArquivo();

        _todosOsArquivosDeOrdensDePagamento.Remover(arquivo.Codigo);

        // ObterPor yields null when no row matches, which is what confirms the removal.
        var resultado = _banco.ObterPor<ArquivoDaOrdemDePagamento>(x => x.Codigo == arquivo.Codigo);
        Assert.Null(resultado);
    }

    /// <summary>
    /// Compares each persisted field; for the byte arrays, Assert.Equal compares content element by
    /// element, not references.
    /// </summary>
    private static void ValidarArquivo(ArquivoDaOrdemDePagamento objetoEsperado, ArquivoDaOrdemDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.CodigoDaOrdemDePagamento, objetoDoBanco.CodigoDaOrdemDePagamento);
        Assert.Equal(objetoEsperado.DataDeCriacao, objetoDoBanco.DataDeCriacao);
        Assert.Equal(objetoEsperado.NomeDoArquivo, objetoDoBanco.NomeDoArquivo);
        Assert.Equal(objetoEsperado.BinarioDoArquivo, objetoDoBanco.BinarioDoArquivo);
    }
}
