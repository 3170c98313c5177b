/*
 * Integration tests for the ITodosOsRetornoDePagamento repository, run against a test database
 * reached through the shared TesteFixture's service provider. Each test seeds rows into one table
 * through IBancoDeDadosParaTeste, calls one repository method, and checks the result either
 * directly or by reading the table back. Two builders with the same arguments are used together:
 * ObterRetorno produces the expected domain object, and ObterRetornoParaTeste produces the row
 * handed to Inserir. Every test clears the table first, because the Single assertions depend on
 * the table holding only the rows that test seeded.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento;

/// <summary>
/// xUnit runs tests in the same collection one after another, never in parallel. That matters here
/// because every test clears and reseeds the same table. The TesteFixture constructor argument is
/// the fixture shared by that collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsRetornosDePagamento
{
    /// <summary>
    /// The repository under test, resolved from the fixture's provider rather than constructed
    /// here, so it uses whatever registration and connection the fixture configured.
    /// </summary>
    private readonly ITodosOsRetornoDePagamento _todosOsRetornoDePagamento;
    /// <summary>
    /// Test-only database helper used for setup (LimparTabela, Inserir) and for reading rows back
    /// (ObterTodos, ObterPor) without going through the repository under test.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Table name passed to LimparTabela and Inserir. It must match the table the repository reads
    /// and writes, or the seeded rows would be invisible to it.
    /// </summary>
    private const string TabelaRetorno = "IV_IB_RetornoDeOrdemDePagamento";

    public TesteTodosOsRetornosDePagamento(TesteFixture fixture)
    {
        // GetRequiredService throws when the service is not registered, so a missing registration
        // fails the test at construction rather than at first use.
        _todosOsRetornoDePagamento = fixture.Provider.GetRequiredService<ITodosOsRetornoDePagamento>()
                                    ?? throw new Exception($"Serviço {nameof(ITodosOsRetornoDePagamento)} não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_um_retorno()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objeto = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        // Incluir returns the code of the new record. The test only checks that the code is
        // positive, not that the row's fields were stored.
        int novoCodigo = _todosOsRetornoDePagamento.Incluir(objeto);

        Assert.True(novoCodigo > 0);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_retornos()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        // The seeded row uses the same arguments as the expected object. ValidarRetorno can
        // therefore compare field by field, including DataDeCriacao, which is compared exactly.
        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // With the table cleared and one row inserted, ObterTodos must return exactly that row.
        var lista = _todosOsRetornoDePagamento.ObterTodos();

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_pelo_codigo_do_contrato()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 7,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 7,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // The contract code 7 matches the seeded row, so one result is expected.
        var lista = _todosOsRetornoDePagamento.ObterTodosPorCodigoDoContrato(7);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_status()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 8,
            status: StatusDoRetornoDeOrdemDePagamento.Processado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 8,
            status: StatusDoRetornoDeOrdemDePagamento.Processado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // Both the status and the contract code are passed. The seeded row matches both
        // (Processado, contract 8), so a single result is expected.
        var lista = _todosOsRetornoDePagamento.ObterTodasPorStatus(
            StatusDoRetornoDeOrdemDePagamento.Processado,
            codigoDoContrato: 8);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_status_com_limite_de_linhas()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento retornoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 9,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        // Two identical rows are seeded. Because they are indistinguishable, taking either one
        // gives a row equal to the expected object, so the test does not depend on ordering.
        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 9,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 9,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // With limiteDeLinhas set to 1, only one of the two rows is returned, which is why the test
        // asserts Single.
        var lista = _todosOsRetornoDePagamento.ObterTodasPorStatus(
            StatusDoRetornoDeOrdemDePagamento.Aberto,
            codigoDoContrato: 9,
            limiteDeLinhas: 1);

        Assert.Single(lista);
        ValidarRetorno(retornoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retorno_pelo_codigo()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // The code is generated when the row is inserted, so it is read back from the table.
        // Single also fails the test early if setup left more than one row.
        int codigo = _banco.ObterTodos<RetornoDeOrdemDePagamento>().Single().Codigo;

        // The result is nullable. Assert.NotNull comes first so that the null-forgiving access on
        // the next line cannot throw.
        RetornoDeOrdemDePagamento? objeto = _todosOsRetornoDePagamento.ObterPeloCodigo(codigo);

        Assert.NotNull(objeto);
        Assert.Equal(codigo, objeto!.Codigo);

        ValidarRetorno(objetoEsperado, objeto);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_um_retorno()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento retorno = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // Copying the stored code into the in-memory object makes Atualizar target the seeded row.
        // Without it, the update would point at whatever code the builder left on the object.
        retorno.Codigo = _banco.ObterTodos<RetornoDeOrdemDePagamento>().Single().Codigo;
        // Only Descricao differs from the stored row. The comparison below can pass only if the
        // update was persisted, because the stored value started as "arquivo.txt".
        retorno.Descricao = "arquivo-atualizado.txt";

        _todosOsRetornoDePagamento.Atualizar(retorno);

        // The row is read through the test helper, not the repository, so the check does not
        // depend on the repository's own read path. The null-forgiving operator means a missing
        // row surfaces as an exception inside ValidarRetorno.
        RetornoDeOrdemDePagamento objetoDoBanco = _banco.ObterPor<RetornoDeOrdemDePagamento>(r => r.Codigo == retorno.Codigo)!;

        ValidarRetorno(retorno, objetoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_retornos()
    {
        _banco.LimparTabela(TabelaRetorno);

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // The generated code is needed because Remover takes codes, not objects.
        int codigo = _banco.ObterTodos<RetornoDeOrdemDePagamento>().Single().Codigo;

        // Remover receives a collection of codes, built here with a one-element collection
        // expression.
        _todosOsRetornoDePagamento.Remover([codigo]);

        RetornoDeOrdemDePagamento? objetoDoBanco = _banco.ObterPor<RetornoDeOrdemDePagamento>(r => r.Codigo == codigo);

        // A null lookup by the removed code is the only evidence of deletion. The table is not
        // otherwise inspected.
        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_indicar_que_existe_retorno_com_nome_de_arquivo_e_codigo_de_contrato()
    {
        // The date passed below is in the same year and month as the seeded anoMesArquivo value
        // 202602.
        DateTime dataDeCriacaoArquivo = new(2026, 2, 1);

        _banco.LimparTabela(TabelaRetorno);

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 10,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo10.txt",
            anoMesArquivo: 202602,
            hashArquivo: "HASH-001"));

        // Contract code and file name both match the seeded row ("arquivo10.txt", contract 10), so
        // the method is expected to report a match.
        bool possuiArquivo = _todosOsRetornoDePagamento.ExisteRetornoComNomeDeArquivoECodigoDeContrato(
            codigoDeContrato: 10,
            nomeDoArquivo: "arquivo10.txt",
            dataArquivo: dataDeCriacaoArquivo);

        Assert.True(possuiArquivo);
    }

    [Fact]
    public void Deve_indicar_que_existe_retorno_com_mesmo_hash_e_codigo_de_contrato()
    {
        // The date passed below is in the same year and month as the seeded anoMesArquivo value
        // 202603, as in the file-name test above.
        DateTime dataDeCriacaoArquivo = new(2026, 3, 1);

        _banco.LimparTabela(TabelaRetorno);

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 11,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo11.txt",
            anoMesArquivo: 202603,
            hashArquivo: "HASH-011"));

        // Contract, file name, date and hash all line up with the seeded row ("HASH-011", contract
        // 11), so a true result is expected.
        bool possuiMesmoHash = _todosOsRetornoDePagamento.ExisteRetornoComMesmoHashECodigoDeContrato(
            codigoDeContrato: 11,
            nomeDoArquivo: "arquivo11.txt",
            dataArquivo: dataDeCriacaoArquivo,
            hashArquivo: "HASH-011");

        Assert.True(possuiMesmoHash);
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_filtro_de_contrato()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 12,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 12,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // The contract filter takes a list of codes. A one-element list with 12 selects the single
        // seeded row.
        FiltraRetornoDeOrdemDePagamentoPorContrato filtro = new()
        {
            ContratosCodigo = new List<int> { 12 }
        };

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_filtro_de_status()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Bloqueado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Bloqueado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // ListaDeStatus holds int values, so the enum member is cast to its numeric value before
        // being added.
        FiltraRetornoDeOrdemDePagamentoPorStatus filtro = new()
        {
            ListaDeStatus = new List<int> { (int)StatusDoRetornoDeOrdemDePagamento.Bloqueado }
        };

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_combinando_filtro_de_contrato_e_de_status()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 13,
            status: StatusDoRetornoDeOrdemDePagamento.Bloqueado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 13,
            status: StatusDoRetornoDeOrdemDePagamento.Bloqueado,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // This second row shares contract 13 but is Aberto. The contract filter alone would return
        // two rows. Asserting Single shows that the status filter was applied together with it,
        // excluding this row.
        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 13,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        FiltraRetornoDeOrdemDePagamentoPorContrato filtroDeContrato = new()
        {
            ContratosCodigo = new List<int> { 13 }
        };

        FiltraRetornoDeOrdemDePagamentoPorStatus filtroDeStatus = new()
        {
            ListaDeStatus = new List<int> { (int)StatusDoRetornoDeOrdemDePagamento.Bloqueado }
        };

        // Both filters are passed in one call. The expected single result is the Bloqueado row,
        // the only one satisfying both.
        var lista = _todosOsRetornoDePagamento.ObterPor(filtroDeContrato, filtroDeStatus);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_filtro_de_data_com_inicio_e_termino()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // The window runs from the day before DateTime.Today to the day after. A row created while
        // the test runs falls inside it whether or not the bounds are inclusive.
        FiltraRetornoDeOrdemDePagamentoPorData filtro = new()
        {
            DataDeInicio = DateTime.Today.AddDays(-1),
            DataDeTermino = DateTime.Today.AddDays(1)
        };

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_filtro_de_data_com_inicio()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // Only the lower bound is set. The seeded row, created during the run, is after the day
        // before today and must still be returned.
        FiltraRetornoDeOrdemDePagamentoPorData filtro = new()
        {
            DataDeInicio = DateTime.Today.AddDays(-1)
        };

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_retornos_por_filtro_de_data_com_termino()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // Only the upper bound is set. The seeded row, created during the run, is before the day
        // after today and must still be returned.
        FiltraRetornoDeOrdemDePagamentoPorData filtro = new()
        {
            DataDeTermino = DateTime.Today.AddDays(1)
        };

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    [Fact]
    public void Nao_deve_filtrar_quando_filtro_de_data_nao_tiver_datas()
    {
        _banco.LimparTabela(TabelaRetorno);

        RetornoDeOrdemDePagamento objetoEsperado = DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetorno(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001");

        _banco.Inserir(TabelaRetorno, DadosDeRetornoDeOrdemDePagamentoParaTeste.ObterRetornoParaTeste(
            codigoDoContrato: 1,
            status: StatusDoRetornoDeOrdemDePagamento.Aberto,
            descricao: "arquivo.txt",
            anoMesArquivo: 202601,
            hashArquivo: "HASH-001"));

        // No dates are set. Asserting Single on a table holding one row shows that an empty date
        // filter does not exclude anything.
        FiltraRetornoDeOrdemDePagamentoPorData filtro = new();

        var lista = _todosOsRetornoDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarRetorno(objetoEsperado, lista.First());
    }

    /// <summary>
    /// Compares thirteen fields of the expected object with those of the stored or returned one.
    /// Codigo is not among them, so expected objects built without the generated code still match.
    /// Each field uses Assert.Equal, so the first mismatch stops the check and names that field.
    /// </summary>
    private static void ValidarRetorno(
        RetornoDeOrdemDePagamento objetoEsperado,
        RetornoDeOrdemDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.CodigoDoContrato, objetoDoBanco.CodigoDoContrato);
        // DateTime equality is exact. Both builders must therefore yield the same DataDeCriacao,
        // and the stored value must come back without losing precision.
        Assert.Equal(objetoEsperado.DataDeCriacao, objetoDoBanco.DataDeCriacao);
        Assert.Equal(objetoEsperado.DebitoDoBanco, objetoDoBanco.DebitoDoBanco);
        Assert.Equal(objetoEsperado.DefinirManual, objetoDoBanco.DefinirManual);
        Assert.Equal(objetoEsperado.DebitoDoBancoManual, objetoDoBanco.DebitoDoBancoManual);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        // StatusId and StatusEnum are both compared, so a row whose numeric status and enum value
        // disagree after a round trip fails here.
        Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.ErroDeProcessamento, objetoDoBanco.ErroDeProcessamento);
        Assert.Equal(objetoEsperado.NrTentativaProcessamento, objetoDoBanco.NrTentativaProcessamento);
        Assert.Equal(objetoEsperado.AnoMesArquivo, objetoDoBanco.AnoMesArquivo);
        // The hash is the last field checked. It must survive storage unchanged for the equality
        // to hold.
        Assert.Equal(objetoEsperado.HashArquivo, objetoDoBanco.HashArquivo);
    }
}
