/*
 * Integration tests for the debit-return repository against a test database, plus in-memory checks
 * of the concrete filter classes. Database tests reset the table with Limpar or Preparar, call the
 * repository, and then read rows back through the test-database helper to compare them with
 * ValidarRetorno. Filter tests build one entity in memory and compile and invoke the expression
 * each filter produces. CriarFiltro wraps a fixed expression in a Moq mock, so the repository's
 * filter handling is tested apart from the concrete filters.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// xUnit does not run classes of the same named collection in parallel with each other, which
/// matters because every database test clears and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoDeDebitoCc
{
    private const string Tabela = "IV_IB_RetornoDeDebitoCc";
    /// <summary>
    /// The combined-filter test expects exactly one row of this contract to have status 2.
    /// </summary>
    private const int ContratoComDoisRetornos = 10;
    private const int ContratoComUmRetorno = 20;
    /// <summary>
    /// Appears only in the insertion test, which empties the table first, so a lookup by this
    /// contract finds just the new row.
    /// </summary>
    private const int ContratoParaNovoRetorno = 30;

    /// <summary>
    /// Tests locate seeded rows by these descriptions instead of by Id, because Ids are generated
    /// on insert.
    /// </summary>
    private const string DescricaoDoRetornoStatusUm = "debito-001.ret";
    private const string DescricaoDoRetornoStatusDois = "debito-002.ret";
    private const string DescricaoDoRetornoDoContratoComUmRetorno = "debito-003.ret";

    /// <summary>
    /// Filter ranges run from one day before to one day after this date, and the in-memory entity
    /// uses the date itself, so it falls inside every bound tried.
    /// </summary>
    private static readonly DateTime DataDeReferenciaDoFiltro = new(2026, 8, 10);

    private readonly ITodosOsRetornoDeDebitoCc _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoDeDebitoCc(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoDeDebitoCc>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Passed to every helper call, so helper reads and writes all target the database named
        // here.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_retorno_de_debito_pelo_codigo()
    {
        Preparar();
        // Read straight from the table to learn the generated Id before asking the repository for
        // it.
        var esperado = _banco.ObterPor<RetornoDeDebitoCc>(x => x.Descricao == DescricaoDoRetornoStatusUm, _bancoDoAddon);

        var retorno = _repositorio.ObterPor(esperado.Id);

        ValidarRetorno(esperado, retorno);
    }

    [Fact]
    public void Deve_combinar_filtros_de_retorno_de_debito()
    {
        Preparar();

        // Contract 10 has two seeded rows, and only the one with status 2 should remain, so a
        // single result shows the two filters are combined with AND.
        var resultado = _repositorio.ObterPor(
            CriarFiltro(x => x.ContratoId == ContratoComDoisRetornos),
            CriarFiltro(x => x.Status == 2));

        Assert.Equal(DescricaoDoRetornoStatusDois, Assert.Single(resultado).Descricao);
    }

    [Fact]
    public void Deve_ignorar_filtro_de_retorno_de_debito_sem_expressao()
    {
        Preparar();
        // A loose mock with no setup returns null from ObterExpressaoLambdaParaFiltro; a single
        // result shows the repository skipped it and applied only the contract filter.
        var filtroSemExpressao = new Mock<IFiltroRetornoDebitoCc>();

        var resultado = _repositorio.ObterPor(
            filtroSemExpressao.Object,
            CriarFiltro(x => x.ContratoId == ContratoComUmRetorno));

        Assert.Single(resultado);
    }

    [Fact]
    public void Deve_incluir_retorno_de_debito()
    {
        Limpar();
        var retornoDeDebito = DadosDeRetornoDeDebitoCcParaTeste.ObterRetornoDeDebitoCc(
            ContratoParaNovoRetorno,
            "debito-novo.ret");

        var retornoId = _repositorio.Incluir(retornoDeDebito);
        // Incluir returns the generated key, so a positive value shows the row was stored.
        Assert.True(retornoId > 0);
        var retornoRecuperado = _banco.ObterPor<RetornoDeDebitoCc>(x => x.ContratoId == ContratoParaNovoRetorno, _bancoDoAddon);

        ValidarRetorno(retornoDeDebito, retornoRecuperado);
    }

    [Fact]
    public void Deve_atualizar_retorno_de_debito()
    {
        Preparar();
        var retorno = _banco.ObterPor<RetornoDeDebitoCc>(x => x.Descricao == DescricaoDoRetornoDoContratoComUmRetorno, _bancoDoAddon);
        retorno.Descricao = "debito-atualizado.ret";

        _repositorio.Atualizar(retorno);
        // Reading back by Id checks that the change was persisted, not just made on the in-memory
        // object.
        var retornoRecuperado = _banco.ObterPor<RetornoDeDebitoCc>(x => x.Id == retorno.Id, _bancoDoAddon);

        ValidarRetorno(retorno, retornoRecuperado);
    }

    [Fact]
    public void Deve_remover_retorno_de_debito()
    {
        Preparar();
        var retorno = _banco.ObterPor<RetornoDeDebitoCc>(x => x.Descricao == DescricaoDoRetornoDoContratoComUmRetorno, _bancoDoAddon);

        _repositorio.Remover(retorno);
        var retornoRecuperado = _banco.ObterPor<RetornoDeDebitoCc>(x => x.Id == retorno.Id, _bancoDoAddon);

        Assert.Null(retornoRecuperado);
    }

    [Fact]
    public void Deve_identificar_retorno_existente_para_arquivo_e_contrato()
    {
        Preparar();

        var identificouRetorno = _repositorio.ExisteRetornoDeDebitoCcParaOArquivoEBanco(
            ContratoComDoisRetornos,
            DescricaoDoRetornoStatusUm);

        Assert.True(identificouRetorno);
    }

    [Fact]
    public void Deve_identificar_quando_retorno_nao_existe_para_arquivo_e_contrato()
    {
        Preparar();

        // Neither contract 999 nor this description is meant to appear in the seeded rows.
        var identificouRetorno = _repositorio.ExisteRetornoDeDebitoCcParaOArquivoEBanco(999, "inexistente.ret");

        Assert.False(identificouRetorno);
    }

    [Fact]
    public void Deve_filtrar_retorno_de_debito_por_contrato_e_status()
    {
        var filtroPorContrato = new FiltroRetornoDeDebitoCcPorContrato
        {
            ContratoIds =
            [
                ContratoComDoisRetornos
            ]
        };

        var filtroPorStatus = new FiltroRetornoDeDebitoCcPorStatus
        {
            StatusIds =
            [
                1
            ]
        };

        var retornoAtendeFiltro = ObterRetornoDeDebitoCcParaFiltro();
        // Compiling and invoking the expression tests its logic in memory, without a query: the
        // entity has contract 10 and status 1, both in the lists.
        var atendeContrato = filtroPorContrato.ObterExpressaoLambdaParaFiltro().Compile().Invoke(retornoAtendeFiltro);
        var atendeStatus = filtroPorStatus.ObterExpressaoLambdaParaFiltro().Compile().Invoke(retornoAtendeFiltro);

        Assert.True(atendeContrato);
        Assert.True(atendeStatus);
    }

    [Fact]
    public void Deve_filtrar_retorno_de_debito_por_data_do_arquivo()
    {
        var filtro = new FiltroRetornoDeDebitoCcPorDataDoArquivo
        {
            DataDeInicio = DataDeReferenciaDoFiltro.AddDays(-1),
            DataDeTermino = DataDeReferenciaDoFiltro.AddDays(1)
        };

        // A delegate is passed rather than an expression, so the helper rebuilds the expression
        // after each change to the bounds.
        VerificarIntervalosDoFiltro(filtro, () => filtro.ObterExpressaoLambdaParaFiltro());
    }

    [Fact]
    public void Deve_filtrar_retorno_de_debito_por_data_do_processo()
    {
        var filtro = new FiltroRetornoDeDebitoCcPorDataDoProcesso
        {
            DataDeInicio = DataDeReferenciaDoFiltro.AddDays(-1),
            DataDeTermino = DataDeReferenciaDoFiltro.AddDays(1)
        };

        VerificarIntervalosDoFiltro(filtro, () => filtro.ObterExpressaoLambdaParaFiltro());
    }

    /// <summary>
    /// The parameter is dynamic so one helper can set DataDeInicio and DataDeTermino on either
    /// filter type, resolved at runtime. With both bounds set it expects a match, then with only
    /// the end bound, then with only the start bound, and with neither bound it expects no
    /// expression at all.
    /// </summary>
    private static void VerificarIntervalosDoFiltro(dynamic filtro, Func<System.Linq.Expressions.Expression<Func<RetornoDeDebitoCc, bool>>> obterExpressao)
    {
        var retornoAtendeFiltro = ObterRetornoDeDebitoCcParaFiltro();

        Assert.True(obterExpressao().Compile().Invoke(retornoAtendeFiltro));
        filtro.DataDeInicio = null;
        Assert.True(obterExpressao().Compile().Invoke(retornoAtendeFiltro));
        filtro.DataDeInicio = DataDeReferenciaDoFiltro.AddDays(-1);
        filtro.DataDeTermino = null;
        Assert.True(obterExpressao().Compile().Invoke(retornoAtendeFiltro));
        filtro.DataDeInicio = null;
        Assert.Null(obterExpressao());
    }

    /// <summary>
    /// Sets only the fields the concrete filters read, with both dates on the reference date.
    /// </summary>
    private static RetornoDeDebitoCc ObterRetornoDeDebitoCcParaFiltro()
    {
        return new RetornoDeDebitoCc
        {
            ContratoId = ContratoComDoisRetornos,
            Status = 1,
            DataDoArquivo = DataDeReferenciaDoFiltro,
            DataDoProcesso = DataDeReferenciaDoFiltro
        };
    }

    /// <summary>
    /// Lets repository tests feed any expression as a filter without depending on the concrete
    /// filter classes.
    /// </summary>
    private static IFiltroRetornoDebitoCc CriarFiltro(System.Linq.Expressions.Expression<Func<RetornoDeDebitoCc, bool>> expressao)
    {
        var filtro = new Mock<IFiltroRetornoDebitoCc>();
        filtro.Setup(x => x.ObterExpressaoLambdaParaFiltro()).Returns(expressao);
        return filtro.Object;
    }

    private void ValidarRetorno(RetornoDeDebitoCc objetoEsperado, RetornoDeDebitoCc objetoDoBanco)
    {
        // Checked on the stored row, so a zero Id fails even when the expected object was never
        // saved.
        Assert.True(objetoDoBanco.Id > 0);
        Assert.Equal(objetoEsperado.ContratoId, objetoDoBanco.ContratoId);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.DataDoArquivo, objetoDoBanco.DataDoArquivo);
        Assert.Equal(objetoEsperado.DataDoProcesso, objetoDoBanco.DataDoProcesso);
        Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
    }

    /// <summary>
    /// Clearing before inserting keeps each test independent of what earlier tests left in the
    /// shared table.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoDeDebitoCcParaTeste.ObterRetornosDeDebitoParaTeste(), _bancoDoAddon);
    }

    /// <summary>
    /// The insertion test calls this alone, so only its new row is present.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
