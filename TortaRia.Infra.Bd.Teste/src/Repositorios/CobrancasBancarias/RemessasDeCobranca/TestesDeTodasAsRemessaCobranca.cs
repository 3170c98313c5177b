/*
 * Tests the remittance repository in two ways. Most tests run it against the real IV_IB_Remittance
 * table in the add-on database, while the last group compiles the filter classes' expressions and
 * evaluates them on an in-memory remittance without touching the database. Database tests call
 * Preparar, which empties and seeds the table, except the insert test, which only empties it
 * through Limpar. Expected values are read with the separate test database helper, so the
 * repository's results are checked against the stored rows rather than against its own reads.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRemessaCobranca
{
    private const string Tabela = "IV_IB_Remittance";
    /// <summary>
    /// The seed data must give contract 10 two remittances, one of them the processed
    /// remessa-002.txt, give contract 20 exactly one and contract 999 none. Contract 30 is used
    /// only by the insert test, which starts from an empty table.
    /// </summary>
    private const int ContratoComDuasRemessas = 10;
    private const int ContratoComUmaRemessa = 20;
    private const int ContratoParaNovaRemessa = 30;
    private const int ContratoInexistente = 999;
    /// <summary>
    /// These seeded descriptions locate rows: the open one for the lookup by key and the update,
    /// the processed one for the status and year checks.
    /// </summary>
    private const string DescricaoDaRemessaEmAberto = "remessa-001.txt";
    private const string DescricaoDaRemessaProcessada = "remessa-002.txt";

    /// <summary>
    /// This is the reference date of the in-memory remittance in the filter tests, and the date
    /// filters use one day either side of it.
    /// </summary>
    private static readonly DateTime Data = new(2026, 8, 10);

    private readonly ITodasAsRemessaCobranca _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRemessaCobranca(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRemessaCobranca>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_remessa_pelo_codigo()
    {
        Preparar();
        // The expected row and its key are read directly from the table, so the test needs no
        // fixed key value.
        var objetoEsperado = _banco.ObterPor<RemessaCobranca>(
            x => x.Descricao == DescricaoDaRemessaEmAberto,
            _bancoDoAddon);

        var objetoDoBanco = _repositorio.ObterPor(objetoEsperado.Codigo);

        ValidarRemessaCobranca(objetoEsperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_obter_remessas_pelo_contrato_e_status()
    {
        Preparar();

        // Of contract 10's two rows only remessa-002.txt is processed, so the status filter must
        // leave a single result.
        var remessas = _repositorio.ObterPor(ContratoComDuasRemessas, RemessaCobrancaStatusEnum.Processada);

        var remessa = Assert.Single(remessas);

        Assert.Equal(DescricaoDaRemessaProcessada, remessa.Descricao);
    }

    [Fact]
    public void Deve_obter_todas_as_remessas_do_contrato_quando_status_nao_for_informado()
    {
        Preparar();

        var remessas = _repositorio.ObterPor(ContratoComDuasRemessas, RemessaCobrancaStatusEnum.Todos);

        Assert.Equal(2, remessas.Count);
    }

    [Fact]
    public void Deve_obter_remessa_pelo_contrato_status_e_data()
    {
        Preparar();

        var remessas = _repositorio.ObterPor(
            ContratoComDuasRemessas,
            RemessaCobrancaStatusEnum.Processada,
            new DateTime(2026, 8, 11));

        Assert.Single(remessas);
    }

    [Fact]
    public void Deve_combinar_filtros_de_remessa()
    {
        Preparar();
        // Each mock supplies one predicate. Contract 10 alone matches two rows, so a single
        // processed result shows the repository applies both predicates together.
        var filtroDeContrato = new Mock<IFiltraRemessaCobranca>();
        filtroDeContrato
            .Setup(x => x.ObterExpressaoParaFiltro())
            .Returns(x => x.ContratoId == ContratoComDuasRemessas);

        var filtroDeStatus = new Mock<IFiltraRemessaCobranca>();
        filtroDeStatus
            .Setup(x => x.ObterExpressaoParaFiltro())
            .Returns(x => x.Status == (int)RemessaCobrancaStatusEnum.Processada);

        var remessas = _repositorio.ObterPor(filtroDeContrato.Object, filtroDeStatus.Object);

        var remessa = Assert.Single(remessas);

        Assert.Equal(DescricaoDaRemessaProcessada, remessa.Descricao);
    }

    [Fact]
    public void Deve_ignorar_filtro_sem_expressao()
    {
        Preparar();
        // A Moq mock with no setup returns null from ObterExpressaoParaFiltro. The repository must
        // skip that filter and still apply the contract 20 filter, which leaves one row.
        var filtroSemExpressao = new Mock<IFiltraRemessaCobranca>();
        var filtroDeContrato = new Mock<IFiltraRemessaCobranca>();
        filtroDeContrato
            .Setup(x => x.ObterExpressaoParaFiltro())
            .Returns(x => x.ContratoId == ContratoComUmaRemessa);

        var remessas = _repositorio.ObterPor(filtroSemExpressao.Object, filtroDeContrato.Object);

        Assert.Single(remessas);
    }

    [Fact]
    public void Deve_verificar_se_existe_remessa_quando_contrato_possui_remessa()
    {
        Preparar();

        var existeRemessa = _repositorio.ExisteRemessaComContrato(ContratoComDuasRemessas);

        Assert.True(existeRemessa);
    }

    [Fact]
    public void Deve_verificar_se_nao_existe_remessa_quando_contrato_nao_possui_remessa()
    {
        Preparar();

        // Contract 999 is absent from the seed data, so the existence check must be false.
        var existeRemessa = _repositorio.ExisteRemessaComContrato(ContratoInexistente);

        Assert.False(existeRemessa);
    }

    [Fact]
    public void Deve_verificar_se_arquivo_foi_processado_no_ano()
    {
        Preparar();

        // The file name, contract and year must match a processed seeded row. The next test
        // changes only the year and expects false, so the year is part of the match.
        var arquivoProcessado = _repositorio.ExisteArquivoProcessado(
            DescricaoDaRemessaProcessada,
            ContratoComDuasRemessas,
            2026);

        Assert.True(arquivoProcessado);
    }

    [Fact]
    public void Deve_verificar_que_arquivo_nao_foi_processado_em_outro_ano()
    {
        Preparar();

        var arquivoProcessado = _repositorio.ExisteArquivoProcessado(
            DescricaoDaRemessaProcessada,
            ContratoComDuasRemessas,
            2025);

        Assert.False(arquivoProcessado);
    }

    [Fact]
    public void Deve_incluir_remessa()
    {
        // Starting from an empty table means the row later read back by contract 30 can only be
        // the one inserted here.
        Limpar();
        var objetoARemeter = new RemessaCobranca
        {
            Descricao = "remessa-nova.txt",
            Data = new DateTime(2026, 8, 14),
            ContratoId = ContratoParaNovaRemessa,
            StatusEnum = RemessaCobrancaStatusEnum.Processada,
            Usuario = "manager",
        };

        var codigoDaRemessa = _repositorio.Incluir(objetoARemeter);
        Assert.True(codigoDaRemessa > 0);

        var objetoDoBanco = _banco.ObterPor<RemessaCobranca>(x => x.ContratoId == ContratoParaNovaRemessa, _bancoDoAddon);

        Assert.Equal("remessa-nova.txt", objetoDoBanco.Descricao);
    }

    [Fact]
    public void Deve_atualizar_remessa()
    {
        Preparar();
        var remessa = _banco.ObterPor<RemessaCobranca>(x => x.Descricao == DescricaoDaRemessaEmAberto, _bancoDoAddon);
        remessa.Descricao = "remessa-atualizada.txt";

        // The row is reread by its key, so the test fails unless the new description was actually
        // written to that row.
        _repositorio.Atualizar(remessa);

        var remessaAtualizada = _banco.ObterPor<RemessaCobranca>(x => x.Codigo == remessa.Codigo, _bancoDoAddon);
        Assert.Equal("remessa-atualizada.txt", remessaAtualizada.Descricao);
    }

    [Fact]
    public void Deve_remover_remessa()
    {
        Preparar();
        // Contract 20 has a single seeded row, so this picks an unambiguous row to delete.
        var remessa = _banco.ObterPor<RemessaCobranca>(x => x.ContratoId == ContratoComUmaRemessa, _bancoDoAddon);

        _repositorio.Remover(remessa);

        // Rereading by key returns null once the row is deleted.
        Assert.Null(_banco.ObterPor<RemessaCobranca>(x => x.Codigo == remessa.Codigo, _bancoDoAddon));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_contrato()
    {
        // The filter tests from here on need no database: each expression is compiled and run
        // against ObterRemessaParaFiltro.
        var filtro = new FiltraRemessaCobrancaPorContrato
        {
            ContratoId = ContratoComDuasRemessas,
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_status()
    {
        var filtro = new FiltraRemessaCobrancaPorStatus
        {
            StatusIds =
            [
                (int)RemessaCobrancaStatusEnum.Processada,
            ],
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_tipo()
    {
        // The in-memory remittance has Ocorrencia "01", the same value given here as
        // TipoOcorrencia.
        var filtro = new FiltraRemessaCobrancaPorTipo
        {
            TipoOcorrencia = "01",
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_intervalo_de_data()
    {
        // Data falls one day inside each bound. The next two tests set only one bound each, to
        // show that either bound works alone.
        var filtro = new FiltraRemessaCobrancaPorData
        {
            DataDeInicio = Data.AddDays(-1),
            DataDeTermino = Data.AddDays(1),
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_data_final()
    {
        var filtro = new FiltraRemessaCobrancaPorData
        {
            DataDeTermino = Data.AddDays(1),
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_data_inicial()
    {
        var filtro = new FiltraRemessaCobrancaPorData
        {
            DataDeInicio = Data.AddDays(-1),
        };

        var expressao = filtro.ObterExpressaoParaFiltro().Compile();

        Assert.True(expressao.Invoke(ObterRemessaParaFiltro()));
    }

    [Fact]
    public void Deve_retornar_expressao_nula_quando_nao_informar_intervalo_de_data()
    {
        // With neither bound set the filter yields a null expression, the same case the repository
        // is shown to skip in Deve_ignorar_filtro_sem_expressao.
        var expressao = new FiltraRemessaCobrancaPorData().ObterExpressaoParaFiltro();

        Assert.Null(expressao);
    }

    /// <summary>
    /// The remittance is never saved, and its values are chosen so that every filter test above
    /// should accept it.
    /// </summary>
    private static RemessaCobranca ObterRemessaParaFiltro() =>
        new()
        {
            ContratoId = ContratoComDuasRemessas,
            Status = (int)RemessaCobrancaStatusEnum.Processada,
            Ocorrencia = "01",
            Data = Data,
        };

    /// <summary>
    /// Every mapped field is compared, so a column the repository does not read back makes the
    /// lookup test fail. The key is only checked to be positive.
    /// </summary>
    private void ValidarRemessaCobranca(RemessaCobranca objetoEsperado, RemessaCobranca objetoDoBanco)
    {
        Assert.True(objetoDoBanco.Codigo > 0);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.Data, objetoDoBanco.Data);
        Assert.Equal(objetoEsperado.ContratoId, objetoDoBanco.ContratoId);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.Usuario, objetoDoBanco.Usuario);
        Assert.Equal(objetoEsperado.Ocorrencia, objetoDoBanco.Ocorrencia);
        Assert.Equal(objetoEsperado.Vencimento, objetoDoBanco.Vencimento);
        Assert.Equal(objetoEsperado.SequenciaRemessa, objetoDoBanco.SequenciaRemessa);
        Assert.Equal(objetoEsperado.DescontoComissionado, objetoDoBanco.DescontoComissionado);
        Assert.Equal(objetoEsperado.TipoProtestoNegativacao, objetoDoBanco.TipoProtestoNegativacao);
        Assert.Equal(objetoEsperado.TipoProtestoNegativacaoEnum, objetoDoBanco.TipoProtestoNegativacaoEnum);
        Assert.Equal(objetoEsperado.DiasProtestoNegativacao, objetoDoBanco.DiasProtestoNegativacao);
    }

    private void Preparar()
    {
        // Clearing first keeps each test independent of rows left by earlier tests in the shared
        // table.
        Limpar();

        _banco.Inserir(Tabela, DadosDeRemessaCobrancaParaTeste.ObterRemessasParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
