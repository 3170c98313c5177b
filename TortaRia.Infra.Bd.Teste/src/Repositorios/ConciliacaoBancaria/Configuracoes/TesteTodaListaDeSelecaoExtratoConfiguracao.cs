/*
 * Integration tests for the select-list query over bank statement configurations. Each test
 * empties one table, inserts rows through the test database helper and calls ObterPor with some
 * mix of search field, search text and condition list. It then checks the result count and
 * compares each returned entity, property by property, against an expected object. The query
 * object and the database helper are resolved from the fixture's service provider in the
 * constructor. Rows are inserted as table data, while the expected values are built as domain
 * objects from the same bank code and name, so each comparison also exercises the
 * column-to-property mapping.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// xUnit does not run test classes that share a collection name in parallel. That matters here
/// because every test clears and refills the same table, and a concurrent class in this collection
/// would change the counts being asserted.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodaListaDeSelecaoExtratoConfiguracao
{
    /// <summary>
    /// The object under test. ObterPor is called below with no arguments, with a field name and
    /// search text, with a named condition list, and with all three together, so each parameter is
    /// optional.
    /// </summary>
    private readonly ITodasListaDeSelecao<ExtratoConfiguracao> _todaListaDeSelecaoExtratoConfiguracao;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly IDataConnectionFactory _fabricaDeConexao;
    private readonly MapeamentoCache _mapeamentoCache;
    /// <summary>
    /// Table that each test empties with LimparTabela and then fills with Inserir. Both calls take
    /// this name as a plain string.
    /// </summary>
    private const string TabelaExtratoConfiguracao = "IV_IB_ExtratoConfiguracao";
    /// <summary>
    /// Field names are passed to ObterPor and to the conditions as strings, so they must match the
    /// names the query side recognises for BancoCodigo and BancoNome.
    /// </summary>
    private const string CampoBancoCodigo = "BancoCodigo";
    private const string CampoBancoNome = "BancoNome";
    private const string CodigoDoItau = "341";
    private const string CodigoDoSantander = "033";
    private const string NomeDoItau = "Itau Unibanco";
    private const string NomeDoSantander = "Banco Santander";

    /// <summary>
    /// xUnit builds a new instance of this class for every test, so these services are resolved
    /// again for each test. The fixture and its provider are shared across the collection.
    /// </summary>
    public TesteTodaListaDeSelecaoExtratoConfiguracao(TesteFixture fixture)
    {
        _todaListaDeSelecaoExtratoConfiguracao = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<ExtratoConfiguracao>>()
            ?? throw new Exception("Serviço ITodasListaDeSelecao<ExtratoConfiguracao> não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }   

    /// <summary>
    /// With no search field and no conditions, ObterPor returns every row in the table. Two rows
    /// are inserted here, so two are expected back.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_todas_as_configuracoes_de_extrato_sem_campo_de_pesquisa_e_sem_condicao()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        // Inserir receives row data from ObterExtratoConfiguracaoParaTeste. The matching expected
        // entity is built separately from the same code and name by ObterExtratoConfiguracao.
        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoItau, NomeDoItau));

        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao("001", "BeldeLor");
        var segundoExtratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(CodigoDoItau, NomeDoItau);

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor();

        //Assert
        Assert.Equal(2, resultado.Count);

        // Rows are found by BancoCodigo rather than by position because the test makes no
        // assumption about the order ObterPor returns.
        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado
            .First(x => x.BancoCodigo == "001"));
        ValidarExtratoConfiguracao(segundoExtratoConfiguracaoParaValidar, resultado
            .First(x => x.BancoCodigo == CodigoDoItau));
    }

    /// <summary>
    /// Text search on the BancoNome field. Of the two inserted rows, exactly one is expected back,
    /// and it must match the record built for code "001".
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_configuracoes_de_extrato_que_contenham_o_valor_pesquisado_no_campo()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoItau, NomeDoItau));

        // Only one expected object is built because the assertion below requires a single result.
        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao("001", "BeldeLor");

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor(CampoBancoNome, "Brasil");

        //Assert
        Assert.Single(resultado);

        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado.First());
    }

    /// <summary>
    /// A single equality condition on BancoCodigo with the value "341" should keep only the Itau
    /// row of the two inserted.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_configuracoes_de_extrato_por_condicao_de_igualdade()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoItau, NomeDoItau));

        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(CodigoDoItau, NomeDoItau);

        // Condition arguments are field, value, operation and criterio, in that order, as used
        // throughout this class.
        var condicao = DadosDeCondicaoListaDeSelecaoParaTeste
            .ObterCondicao(CampoBancoCodigo, CodigoDoItau, CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And);

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor(condicaoLista: [condicao]);

        //Assert
        Assert.Single(resultado);

        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado.First());
    }

    /// <summary>
    /// Three rows are inserted ("001", "341" and "033"). The two equality conditions name only
    /// "001" and "341", so the Santander row is left out and the count is 2.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_configuracoes_de_extrato_por_condicoes_combinadas_com_ou()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoItau, NomeDoItau));
        
         // The Santander row is inserted here so that the result must exclude a row matched by
         // neither condition.
         _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoSantander, NomeDoSantander));

        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao("001", "BeldeLor");
        var segundoExtratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(CodigoDoItau, NomeDoItau);

        var primeiraCondicao = DadosDeCondicaoListaDeSelecaoParaTeste
            .ObterCondicao(CampoBancoCodigo, "001", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And);
        
        // This condition joins with Or while the first uses And. Both are equality
        // conditions on BancoCodigo, so each criterio is exercised once in the same OR query.
        var segundaCondicao = DadosDeCondicaoListaDeSelecaoParaTeste
            .ObterCondicao(CampoBancoCodigo, CodigoDoItau, CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.Or);

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor(condicaoLista: [primeiraCondicao, segundaCondicao]);

        //Assert
        Assert.Equal(2, resultado.Count);

        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado.First(x => x.BancoCodigo == "001"));

        ValidarExtratoConfiguracao(segundoExtratoConfiguracaoParaValidar, resultado.First(x => x.BancoCodigo == CodigoDoItau));
    }

    /// <summary>
    /// Search text and a condition list are passed in the same call. Two rows are inserted, and a
    /// single result is expected that matches the Santander record.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_configuracoes_de_extrato_combinando_campo_de_pesquisa_e_condicao()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoSantander, NomeDoSantander));

        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(CodigoDoSantander, NomeDoSantander);

        // The DiferenteDe operation is paired with the Santander code as its value.
        var condicao = DadosDeCondicaoListaDeSelecaoParaTeste
            .ObterCondicao(CampoBancoCodigo, CodigoDoSantander, CondicaoOperacaoEnum.DiferenteDe, CriterioConsultaEnum.And);

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor(CampoBancoNome, "Banco", [condicao]);

        //Assert
        Assert.Single(resultado);

        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado.First());
    }

     /// <summary>
     /// A condition built with a filter the query does not support must not narrow the result. Both
     /// inserted rows are expected back, the same as calling with no condition.
     /// </summary>
     [Fact]
    public void Deve_ignorar_condicao_que_possui_filtros()
    {
        //Arrange
        _banco.LimparTabela(TabelaExtratoConfiguracao);

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste("001", "BeldeLor"));

        _banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste
            .ObterExtratoConfiguracaoParaTeste(CodigoDoItau, NomeDoItau));
        
        var extratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao("001", "BeldeLor");
        var segundoExtratoConfiguracaoParaValidar = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(CodigoDoItau, NomeDoItau);

        // ObterCondicaoComFiltroNaoSuportado takes only field and value. The operation and
        // criterio are chosen inside that helper.
        var condicao = DadosDeCondicaoListaDeSelecaoParaTeste
             .ObterCondicaoComFiltroNaoSuportado(CampoBancoCodigo, CodigoDoItau);

        //Act
        var resultado = _todaListaDeSelecaoExtratoConfiguracao.ObterPor(condicaoLista:[condicao]);

        //Assert
        Assert.Equal(2, resultado.Count);
        ValidarExtratoConfiguracao(extratoConfiguracaoParaValidar, resultado.First(x => x.BancoCodigo == "001"));
        ValidarExtratoConfiguracao(segundoExtratoConfiguracaoParaValidar, resultado.First(x => x.BancoCodigo == CodigoDoItau));
    }

    /// <summary>
    /// Compares one fetched entity with one expected entity, one property per assertion, so a
    /// mapping failure names the exact property that differs.
    /// </summary>
    private static void ValidarExtratoConfiguracao(ExtratoConfiguracao objetoEsperado, ExtratoConfiguracao objetoDoBanco)
    {
        // Id is only required to be positive, not compared. The expected object is built in memory
        // and has no identity assigned by the database.
        Assert.True(objetoDoBanco.Id > 0);
        Assert.Equal(objetoEsperado.BancoCodigo, objetoDoBanco.BancoCodigo);
        Assert.Equal(objetoEsperado.BancoNome, objetoDoBanco.BancoNome);
        Assert.Equal(objetoEsperado.Layout, objetoDoBanco.Layout);
        Assert.Equal(objetoEsperado.ProcessarPeloServico, objetoDoBanco.ProcessarPeloServico);
        Assert.Equal(objetoEsperado.ConciliacaoAutomatica, objetoDoBanco.ConciliacaoAutomatica);
        Assert.Equal(objetoEsperado.DiretorioRetorno, objetoDoBanco.DiretorioRetorno);
        Assert.Equal(objetoEsperado.ConcatenarHistoricoComNrDocumentoNoRetorno, objetoDoBanco.ConcatenarHistoricoComNrDocumentoNoRetorno);
        Assert.Equal(objetoEsperado.DefinirComoPadrao, objetoDoBanco.DefinirComoPadrao);
        Assert.Equal(objetoEsperado.FiltroParaArquivo, objetoDoBanco.FiltroParaArquivo);
        Assert.Equal(objetoEsperado.PermitirAlteracaoNoProcessamento, objetoDoBanco.PermitirAlteracaoNoProcessamento);
        Assert.Equal(objetoEsperado.PermitirAlterarOperacaoNoProcessamento, objetoDoBanco.PermitirAlterarOperacaoNoProcessamento);
        Assert.Equal(objetoEsperado.AlterProjetoEDimensoesProcessamento, objetoDoBanco.AlterProjetoEDimensoesProcessamento);
        Assert.Equal(objetoEsperado.ConcatenarDescricaoHistoricoComplamentoExtrato, objetoDoBanco.ConcatenarDescricaoHistoricoComplamentoExtrato);
        Assert.Equal(objetoEsperado.ConcatenarCodigoHistoricoCategoriaLancamento, objetoDoBanco.ConcatenarCodigoHistoricoCategoriaLancamento);
        Assert.Equal(objetoEsperado.UsarAgenciaParaIdentificacaoDaContaBancaria, objetoDoBanco.UsarAgenciaParaIdentificacaoDaContaBancaria);
        Assert.Equal(objetoEsperado.ExtratoOnlineApi, objetoDoBanco.ExtratoOnlineApi);
        Assert.Equal(objetoEsperado.TipoAmbienteApi, objetoDoBanco.TipoAmbienteApi);
        Assert.Equal(objetoEsperado.TipoAmbienteApiEnum, objetoDoBanco.TipoAmbienteApiEnum);
        Assert.Equal(objetoEsperado.VersaoApi, objetoDoBanco.VersaoApi);
        Assert.Equal(objetoEsperado.ChaveAutenticacao1Api, objetoDoBanco.ChaveAutenticacao1Api);
        Assert.Equal(objetoEsperado.ChaveAutenticacao2Api, objetoDoBanco.ChaveAutenticacao2Api);
        Assert.Equal(objetoEsperado.ChaveAutenticacao3Api, objetoDoBanco.ChaveAutenticacao3Api);
        Assert.Equal(objetoEsperado.UrlTokenApi, objetoDoBanco.UrlTokenApi);
        Assert.Equal(objetoEsperado.UrlProcessoApi, objetoDoBanco.UrlProcessoApi);
        Assert.Equal(objetoEsperado.TokenApi, objetoDoBanco.TokenApi);
        Assert.Equal(objetoEsperado.ValidadeTokenApi, objetoDoBanco.ValidadeTokenApi);
        Assert.Equal(objetoEsperado.CertificadoApi, objetoDoBanco.CertificadoApi);
        Assert.Equal(objetoEsperado.IntegracaoVanApi, objetoDoBanco.IntegracaoVanApi);
        Assert.Equal(objetoEsperado.VanApiCodigo, objetoDoBanco.VanApiCodigo);
        Assert.Equal(objetoEsperado.BuscarArquivoRetornoPorNomeConfigurado, objetoDoBanco.BuscarArquivoRetornoPorNomeConfigurado);
        Assert.Equal(objetoEsperado.TemplateNomeArquivoRetornoVan, objetoDoBanco.TemplateNomeArquivoRetornoVan);
        Assert.Equal(objetoEsperado.PermitirImportarArquivosComMesmoNome, objetoDoBanco.PermitirImportarArquivosComMesmoNome);
        Assert.Equal(objetoEsperado.ConcatenarCodigoLancamentoHistorico, objetoDoBanco.ConcatenarCodigoLancamentoHistorico);
        Assert.Equal(objetoEsperado.PreencheRef1NumDocumento, objetoDoBanco.PreencheRef1NumDocumento);
        Assert.Equal(objetoEsperado.ConsiderarFilialDaContaBancaria, objetoDoBanco.ConsiderarFilialDaContaBancaria);
        Assert.Equal(objetoEsperado.NaoImportarLoteDeExtratoDeFilialNaoCadastrada, objetoDoBanco.NaoImportarLoteDeExtratoDeFilialNaoCadastrada);
        Assert.Equal(objetoEsperado.HabilitarAutenticacaoApiPorContaBacaria, objetoDoBanco.HabilitarAutenticacaoApiPorContaBacaria);
        // Every property compared here must be filled the same way by both test data helpers. A
        // property added to ExtratoConfiguracao needs a new line here to be covered.
        Assert.Equal(objetoEsperado.ConsideraCodigoOperacaoAoIdentificarConta, objetoDoBanco.ConsideraCodigoOperacaoAoIdentificarConta);
    }
}
