/*
 * Integration tests check that the selection-list repository for bank payment contracts finds
 * contracts by text search, by filter conditions, or by both, against a real test database. Each
 * test clears the filial and contract tables, then stores one contract through ITodosOsContratos.
 * Some tests then write a filial row pointing at the returned contract code. Each test queries
 * through ITodasListaDeSelecao and expects exactly one match. ValidarContrato then compares the
 * match field by field with the contract that was stored, so the database is the only state shared
 * between steps.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

/// <summary>
/// Tests in the same xUnit collection never run in parallel with one another, so these database
/// tests cannot clear or fill the tables while another test in the collection is using them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasListaDeSelecaoDeContratoBancarioDePagamento
{
    #region Atributos

    /// <summary>
    /// Writes contracts; its Incluir returns the generated code that the filial rows and the Codigo
    /// predicates rely on.
    /// </summary>
    private readonly ITodosOsContratos _todosOsContratos;
    /// <summary>
    /// Repository under test; every assertion in this class is about what its ObterPor overloads
    /// return.
    /// </summary>
    private readonly ITodasListaDeSelecao<ContratoBancarioDePagamento> _todosOsContratosListaDeSelecao;
    /// <summary>
    /// Raw table access, used to clear the tables and to insert filial rows that the repository
    /// does not write itself.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Physical table names passed to the test database helper, so they must match the schema
    /// exactly.
    /// </summary>
    private const string TabelaContrato = "IV_IB_ContratoDePagamento";
    private const string TabelaFilialDoContrato = "IV_IB_FilialDoContratoDePagamento";

    #endregion

    /// <summary>
    /// xUnit builds a new instance of the class for each test, so these services are fetched from
    /// the fixture's provider once per test.
    /// </summary>
    public TesteTodasListaDeSelecaoDeContratoBancarioDePagamento(TesteFixture fixture)
    {
        // GetRequiredService already throws when no registration exists, so the null-coalescing
        // throw only fires if the container returns null for this service.
        _todosOsContratos = fixture.Provider.GetRequiredService<ITodosOsContratos>()
                            ?? throw new Exception("Serviço ITodosOsContratos não encontrados");

        _todosOsContratosListaDeSelecao = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<ContratoBancarioDePagamento>>()
                            ?? throw new Exception("Serviço ITodasListaDeSelecao<ContratoBancarioDePagamento> não encontrados");

        // Unlike the two repositories, this service has no null guard; a missing registration
        // surfaces as the container's own exception.
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    #region Métodos Privados

    /// <summary>
    /// Every test calls this first, so Assert.Single never sees rows left behind by an earlier
    /// test.
    /// </summary>
    private void LimparTabelas()
    {
        // Ordem das tabelas é pela FK de cada registro
        _banco.LimparTabela(TabelaFilialDoContrato);
        // Deleting contracts before their filial rows would fail while filial rows still point at
        // them.
        _banco.LimparTabela(TabelaContrato);
    }

    /// <summary>
    /// Searches by a named field and an exact text, with no filter conditions.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_contratos_por_lista_de_selecao()
    {
        // Without clearing, any earlier contract with the same description would make the
        // single-result assertion fail.
        LimparTabelas();
        // The first argument is 0 and every flag is false, so the stored contract differs from the
        // other tests' contracts only by its description text.
        var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
            0, "Contrato Lista Selecao", "001", "BRA", 1, false, false,
            false, false, false, false, false, 0, false, false, false);

        // The generated code is discarded here, because the search is by description and not by
        // code.
        _todosOsContratos.Incluir(contrato);

        // The first argument is the field to search ("Descricao") and the second is the value to
        // look for in it.
        var listaDeSelecao = _todosOsContratosListaDeSelecao.ObterPor("Descricao", "Contrato Lista Selecao");
        Assert.Single(listaDeSelecao);
        // Comparing every property checks that the selection list loads the full contract and not
        // just its description.
        ValidarContrato(contrato, listaDeSelecao.First());
    }

    #endregion

    /// <summary>
    /// Applies two filters in one condition and no text search; the single inserted contract must
    /// satisfy both at once to be returned.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_contratos_por_lista_de_selecao_com_condicao_de_filtros_combinados()
    {
        LimparTabelas();

        // The "001" argument is the value the bank-code filter below is expected to match for this
        // contract.
        var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
            0, "Contrato Teste", "001", "BRA", 1, false,
            false, false, false, false, false, false, 0,
            false, false, false);

        _todosOsContratos.Incluir(contrato);

        // Both filters go into the Filtros of a single CondicaoListaDeSelecao, so they are
        // evaluated together rather than as separate conditions.
        var condicaoFiltros = new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltraContratoBancarioDePagamentoPorStatus
                {
                    // The test expects the freshly inserted contract to pass with this value;
                    // changing it or the contract's flags changes whether it is returned.
                    Ativo = false,
                },
                new FiltraContratoBancarioDePagamentoPorCodigosBancos
                {
                    CodigosBancos = ["001"],
                }
            ],
        };

        // Null field and null value mean no text search, so only the condition list restricts the
        // result; the fourth argument is also passed as null.
        var listaDeSelecao = _todosOsContratosListaDeSelecao.ObterPor(null, null,
            [condicaoFiltros], null);

        // With the tables cleared and one contract inserted, exactly one row proves the filters
        // kept the matching contract instead of dropping it.
        Assert.Single(listaDeSelecao);
        ValidarContrato(contrato, listaDeSelecao.First());
    }

    /// <summary>
    /// Combines a description search with a filial condition, which needs a row in the filial table
    /// linked to the contract.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_contratos_por_lista_de_selecao_com_condicao_de_filial()
    {
        LimparTabelas();

        var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
            0, "Contrato Lista Selecao Filial", "001", "BRA", 1, false, false,
            false, false, false, false, false, 0, false, false, false);

        // The returned code becomes the foreign key of the filial row below, so the contract must
        // be stored before that row is inserted.
        var codigoDoContrato = _todosOsContratos.Incluir(contrato);

        // The filial row is written straight to its table with filial code 43, bypassing the
        // repository, so that the filial filter has data to join against.
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.
            ObterFilialDoContratoDados(codigoDoContrato, 43, "Filial Teste"));

        var condicaoFilial = new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltraContratoBancarioDePagamentoPorFilial
                {
                    // Matches the 43 inserted above; a code with no filial row for this contract
                    // would leave the result empty.
                    CodigoFilial = [43]
                },
            ],
        };

        // Text search and condition list are both supplied, so the contract must match the
        // description and also have filial 43.
        var listaDeSelecao = _todosOsContratosListaDeSelecao.ObterPor("Descricao", "Contrato Lista Selecao Filial",
            [condicaoFilial]);

        // This overload of Assert.Single requires exactly one element to satisfy the predicate, so
        // it targets the inserted contract by code.
        Assert.Single(listaDeSelecao, c => c.Codigo == codigoDoContrato);
        // The same predicate picks the element to validate, so the comparison uses the contract
        // that matched the code.
        ValidarContrato(contrato, listaDeSelecao.First(c => c.Codigo == codigoDoContrato));
    }

    /// <summary>
    /// Checks that passing no field, no value and no conditions returns every stored contract.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_todos_os_contratos_por_lista_de_selecao_sem_nenhum_filtro()
    {
        LimparTabelas();

        var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
            0, "Contrato Teste", "001", "BRA", 1, false, false,
            false, false, false, false, false, 0, false, false, false);

        _todosOsContratos.Incluir(contrato);

        // With both arguments null nothing restricts the query; one row comes back only because
        // the tables were just cleared and one contract inserted.
        var listaDeSelecao = _todosOsContratosListaDeSelecao.ObterPor(null, null);

        Assert.Single(listaDeSelecao);
        ValidarContrato(contrato, listaDeSelecao.First());
    }

    /// <summary>
    /// Same as the filial test above, but with no text search, so the filial condition alone
    /// decides the result.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_contratos_por_lista_de_selecao_com_condicao_de_filial_sem_campo_de_pesquisa()
    {
        LimparTabelas();

        var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
            0, "Contrato Teste", "001", "BRA", 1, false, false,
            false, false, false, false, false, 0, false, false, false);

        // The code links the contract to the filial row, as in the earlier filial test.
        var codigoDoContrato = _todosOsContratos.Incluir(contrato);

        // Uses filial code 44, distinct from the 43 in the other filial test.
        _banco.Inserir(TabelaFilialDoContrato,
            DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(codigoDoContrato, 44, "Filial Teste"));

        var condicaoFilial = new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltraContratoBancarioDePagamentoPorFilial
                {
                    // Must equal the 44 inserted above for the contract to be found.
                    CodigoFilial = [44]
                },
            ],
        };

        // Null field and value, so no description filter is applied and only filial 44 narrows the
        // list.
        var listaDeSelecao = _todosOsContratosListaDeSelecao.ObterPor(null, null, [condicaoFilial]);

        // Only the element with the inserted code must be unique; the predicate form does not
        // require the list itself to hold one element.
        Assert.Single(listaDeSelecao, c => c.Codigo == codigoDoContrato);
        ValidarContrato(contrato, listaDeSelecao.First(c => c.Codigo == codigoDoContrato));
    }

    #region Métodos Privados

    /// <summary>
    /// Asserts property by property, so a failure names the first field that did not survive the
    /// round trip through the database; Codigo is not compared here and is checked by the callers'
    /// predicates.
    /// </summary>
    private static void ValidarContrato(ContratoBancarioDePagamento objetoEsperado, ContratoBancarioDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        // Assert.Equal on the date is exact, so any rounding of DataCadastro in storage would fail
        // here.
        Assert.Equal(objetoEsperado.DataCadastro, objetoDoBanco.DataCadastro);
        Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
        Assert.Equal(objetoEsperado.CodigoDoBanco, objetoDoBanco.CodigoDoBanco);
        Assert.Equal(objetoEsperado.PaisDoBanco, objetoDoBanco.PaisDoBanco);
        // Related identifiers and account details must come back unchanged even though the test
        // leaves them at their defaults.
        Assert.Equal(objetoEsperado.ContaBancariaId, objetoDoBanco.ContaBancariaId);
        Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
        Assert.Equal(objetoEsperado.AgenciaDigito, objetoDoBanco.AgenciaDigito);
        Assert.Equal(objetoEsperado.ContaCorrente, objetoDoBanco.ContaCorrente);
        Assert.Equal(objetoEsperado.ContaDigito, objetoDoBanco.ContaDigito);
        Assert.Equal(objetoEsperado.ContaOperacao, objetoDoBanco.ContaOperacao);
        Assert.Equal(objetoEsperado.NumeroDoConvenio, objetoDoBanco.NumeroDoConvenio);
        Assert.Equal(objetoEsperado.CodigoDoLayoutDaRemessa, objetoDoBanco.CodigoDoLayoutDaRemessa);
        Assert.Equal(objetoEsperado.SequencialDaProximaRemessa, objetoDoBanco.SequencialDaProximaRemessa);
        Assert.Equal(objetoEsperado.DiretorioPadraoDeRemessa, objetoDoBanco.DiretorioPadraoDeRemessa);
        Assert.Equal(objetoEsperado.TemplateDoNomeDoArquivoDeRemessa, objetoDoBanco.TemplateDoNomeDoArquivoDeRemessa);
        Assert.Equal(objetoEsperado.CodigoDoLayoutDeRetorno, objetoDoBanco.CodigoDoLayoutDeRetorno);
        Assert.Equal(objetoEsperado.DiretorioPadraoDoDeRetorno, objetoDoBanco.DiretorioPadraoDoDeRetorno);
        Assert.Equal(objetoEsperado.PermitirAlterarOcorrenciasNoRetorno, objetoDoBanco.PermitirAlterarOcorrenciasNoRetorno);
        Assert.Equal(objetoEsperado.PrefixoNrDocumento, objetoDoBanco.PrefixoNrDocumento);
        Assert.Equal(objetoEsperado.AgrupaBaixaTipoPag, objetoDoBanco.AgrupaBaixaTipoPag);
        Assert.Equal(objetoEsperado.CodigoDoLayoutDeDda, objetoDoBanco.CodigoDoLayoutDeDda);
        Assert.Equal(objetoEsperado.SequenciaDiariaDoArquivoPorConvenio, objetoDoBanco.SequenciaDiariaDoArquivoPorConvenio);
        Assert.Equal(objetoEsperado.CodigoMovimentoRemessa, objetoDoBanco.CodigoMovimentoRemessa);
        Assert.Equal(objetoEsperado.CodigoDoTipoDeEndereco, objetoDoBanco.CodigoDoTipoDeEndereco);
        Assert.Equal(objetoEsperado.ContratoPadrao, objetoDoBanco.ContratoPadrao);
        Assert.Equal(objetoEsperado.UsarCnpjRaizNoDda, objetoDoBanco.UsarCnpjRaizNoDda);
        Assert.Equal(objetoEsperado.RestringirProjeto, objetoDoBanco.RestringirProjeto);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.FiltroParaArquivoDeRetorno, objetoDoBanco.FiltroParaArquivoDeRetorno);
        Assert.Equal(objetoEsperado.ProcessaRetornoPeloServico, objetoDoBanco.ProcessaRetornoPeloServico);
        Assert.Equal(objetoEsperado.ParametroTransmissao, objetoDoBanco.ParametroTransmissao);
        Assert.Equal(objetoEsperado.NaoBloquearCodigoBarrasSegmentoGoverno, objetoDoBanco.NaoBloquearCodigoBarrasSegmentoGoverno);
        Assert.Equal(objetoEsperado.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela, objetoDoBanco.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela);
        Assert.Equal(objetoEsperado.RestringirFilial, objetoDoBanco.RestringirFilial);
        Assert.Equal(objetoEsperado.NaoBloquearCodigoBarrasSemValor, objetoDoBanco.NaoBloquearCodigoBarrasSemValor);
        Assert.Equal(objetoEsperado.CreditoEmContaRealtime, objetoDoBanco.CreditoEmContaRealtime);
        Assert.Equal(objetoEsperado.NaoBloquearBoletoVencido, objetoDoBanco.NaoBloquearBoletoVencido);
        // Integer-coded settings are compared as values, so a column mapped with a different
        // default or type would show up here.
        Assert.Equal(objetoEsperado.CodigoDoCompromisso, objetoDoBanco.CodigoDoCompromisso);
        Assert.Equal(objetoEsperado.ProcessarBaixaIndividualRetorno, objetoDoBanco.ProcessarBaixaIndividualRetorno);
        Assert.Equal(objetoEsperado.ItemDeFormularioPadrao, objetoDoBanco.ItemDeFormularioPadrao);
        Assert.Equal(objetoEsperado.PermitirSomenteUmLoteNaRemessa, objetoDoBanco.PermitirSomenteUmLoteNaRemessa);
        Assert.Equal(objetoEsperado.TipoProcessoAprovacaoPagamento, objetoDoBanco.TipoProcessoAprovacaoPagamento);
        Assert.Equal(objetoEsperado.AtribuirProjetoDocumentoPagamento, objetoDoBanco.AtribuirProjetoDocumentoPagamento);
        Assert.Equal(objetoEsperado.NaoGerarSegmentoB, objetoDoBanco.NaoGerarSegmentoB);
        Assert.Equal(objetoEsperado.PermitirPagamentoRetroativo, objetoDoBanco.PermitirPagamentoRetroativo);
        Assert.Equal(objetoEsperado.ValidarCnpjDaEmpresaVinculoAutomaticoDda, objetoDoBanco.ValidarCnpjDaEmpresaVinculoAutomaticoDda);
        Assert.Equal(objetoEsperado.NaoGerarSegmentoJ52, objetoDoBanco.NaoGerarSegmentoJ52);
        Assert.Equal(objetoEsperado.NaoImportarLotesDdaDeFiliaisNaoCadastradas, objetoDoBanco.NaoImportarLotesDdaDeFiliaisNaoCadastradas);
        Assert.Equal(objetoEsperado.DiretorioPadraoDeDda, objetoDoBanco.DiretorioPadraoDeDda);
        Assert.Equal(objetoEsperado.FiltroParaArquivoDeDda, objetoDoBanco.FiltroParaArquivoDeDda);
        Assert.Equal(objetoEsperado.UtilizarServicoAutomatizacaoDda, objetoDoBanco.UtilizarServicoAutomatizacaoDda);
        Assert.Equal(objetoEsperado.NumeroDiasParaVinculoDda, objetoDoBanco.NumeroDiasParaVinculoDda);
        Assert.Equal(objetoEsperado.VinculoAutomaticoServicoDda, objetoDoBanco.VinculoAutomaticoServicoDda);
        Assert.Equal(objetoEsperado.CodigoCei, objetoDoBanco.CodigoCei);
        Assert.Equal(objetoEsperado.TipoCompromisso, objetoDoBanco.TipoCompromisso);
        Assert.Equal(objetoEsperado.Inativo, objetoDoBanco.Inativo);
        // DataInativacao is compared exactly as well, including when both sides hold no value.
        Assert.Equal(objetoEsperado.DataInativacao, objetoDoBanco.DataInativacao);
        Assert.Equal(objetoEsperado.PagamentoOnlineApi, objetoDoBanco.PagamentoOnlineApi);
        Assert.Equal(objetoEsperado.TipoAmbienteApi, objetoDoBanco.TipoAmbienteApi);
        Assert.Equal(objetoEsperado.VersaoApi, objetoDoBanco.VersaoApi);
        // Credential and token fields are compared as stored text and read back without
        // transformation.
        Assert.Equal(objetoEsperado.ChaveAutenticacao1Api, objetoDoBanco.ChaveAutenticacao1Api);
        Assert.Equal(objetoEsperado.ChaveAutenticacao2Api, objetoDoBanco.ChaveAutenticacao2Api);
        Assert.Equal(objetoEsperado.ChaveAutenticacao3Api, objetoDoBanco.ChaveAutenticacao3Api);
        Assert.Equal(objetoEsperado.UrlTokenApi, objetoDoBanco.UrlTokenApi);
        Assert.Equal(objetoEsperado.UrlProcessoApi, objetoDoBanco.UrlProcessoApi);
        Assert.Equal(objetoEsperado.TokenApi, objetoDoBanco.TokenApi);
        Assert.Equal(objetoEsperado.ValidadeTokenApi, objetoDoBanco.ValidadeTokenApi);
        Assert.Equal(objetoEsperado.CertificadoApi, objetoDoBanco.CertificadoApi);
        Assert.Equal(objetoEsperado.ChavePix, objetoDoBanco.ChavePix);
        Assert.Equal(objetoEsperado.EnviarComprovanteProcessamentoRetorno, objetoDoBanco.EnviarComprovanteProcessamentoRetorno);
        Assert.Equal(objetoEsperado.AnexarComprovanteContaAPagar, objetoDoBanco.AnexarComprovanteContaAPagar);
        Assert.Equal(objetoEsperado.AnexarComprovanteDocumentos, objetoDoBanco.AnexarComprovanteDocumentos);
        Assert.Equal(objetoEsperado.IntegracaoVanApi, objetoDoBanco.IntegracaoVanApi);
        Assert.Equal(objetoEsperado.VanApiCodigo, objetoDoBanco.VanApiCodigo);
        Assert.Equal(objetoEsperado.VanApiNaoSalvarArquivoRemessaDiretorio, objetoDoBanco.VanApiNaoSalvarArquivoRemessaDiretorio);
        Assert.Equal(objetoEsperado.PermitirImportarArquivosComMesmoNome, objetoDoBanco.PermitirImportarArquivosComMesmoNome);
        Assert.Equal(objetoEsperado.TipoValidacaoInscricaoTitularNoBanco, objetoDoBanco.TipoValidacaoInscricaoTitularNoBanco);
        // Flags tied to filial defaults are compared like any other field; the filial rows
        // inserted by the tests do not alter them.
        Assert.Equal(objetoEsperado.ContratoPadraoDaFilial, objetoDoBanco.ContratoPadraoDaFilial);
        Assert.Equal(objetoEsperado.TemplateObservacaoDiario, objetoDoBanco.TemplateObservacaoDiario);
        Assert.Equal(objetoEsperado.TemplateTransferenciaEntreContasObservacaoDiario, objetoDoBanco.TemplateTransferenciaEntreContasObservacaoDiario);
        Assert.Equal(objetoEsperado.TemplateTransferenciaParaClienteObservacaoDiario, objetoDoBanco.TemplateTransferenciaParaClienteObservacaoDiario);
        Assert.Equal(objetoEsperado.SugerirRiscoSacadoPadraoNaPrevisaoPagamento, objetoDoBanco.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
        Assert.Equal(objetoEsperado.RefreshTokenApi, objetoDoBanco.RefreshTokenApi);
        Assert.Equal(objetoEsperado.SequencialPagamentoOnline, objetoDoBanco.SequencialPagamentoOnline);
        Assert.Equal(objetoEsperado.NaoExibirPdfComprovanteAoEmitir, objetoDoBanco.NaoExibirPdfComprovanteAoEmitir);
        Assert.Equal(objetoEsperado.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, objetoDoBanco.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda);
        Assert.Equal(objetoEsperado.GerarSegmentoF, objetoDoBanco.GerarSegmentoF);
        Assert.Equal(objetoEsperado.HabilitarWebHook, objetoDoBanco.HabilitarWebHook);
        Assert.Equal(objetoEsperado.ApiWebHookVersao, objetoDoBanco.ApiWebHookVersao);
        Assert.Equal(objetoEsperado.ContaRiscoSacadoCodigo, objetoDoBanco.ContaRiscoSacadoCodigo);
        Assert.Equal(objetoEsperado.ContaRiscoSacadoDescricao, objetoDoBanco.ContaRiscoSacadoDescricao);
        Assert.Equal(objetoEsperado.DdaOnlineApi, objetoDoBanco.DdaOnlineApi);
        Assert.Equal(objetoEsperado.DdaTipoAmbienteApi, objetoDoBanco.DdaTipoAmbienteApi);
        Assert.Equal(objetoEsperado.DdaVersaoApi, objetoDoBanco.DdaVersaoApi);
        Assert.Equal(objetoEsperado.DdaChaveAutenticacao1Api, objetoDoBanco.DdaChaveAutenticacao1Api);
        Assert.Equal(objetoEsperado.DdaChaveAutenticacao2Api, objetoDoBanco.DdaChaveAutenticacao2Api);
        Assert.Equal(objetoEsperado.DdaChaveAutenticacao3Api, objetoDoBanco.DdaChaveAutenticacao3Api);
        Assert.Equal(objetoEsperado.DdaUrlTokenApi, objetoDoBanco.DdaUrlTokenApi);
        Assert.Equal(objetoEsperado.DdaUrlProcessoApi, objetoDoBanco.DdaUrlProcessoApi);
        Assert.Equal(objetoEsperado.DdaTokenApi, objetoDoBanco.DdaTokenApi);
        Assert.Equal(objetoEsperado.DdaValidadeTokenApi, objetoDoBanco.DdaValidadeTokenApi);
        Assert.Equal(objetoEsperado.DdaCertificadoApi, objetoDoBanco.DdaCertificadoApi);
        Assert.Equal(objetoEsperado.DdaNrUltimoRegistroApi, objetoDoBanco.DdaNrUltimoRegistroApi);
        Assert.Equal(objetoEsperado.DdaRefreshTokenApi, objetoDoBanco.DdaRefreshTokenApi);
        Assert.Equal(objetoEsperado.VinculoAutomaticoParaTerceiro, objetoDoBanco.VinculoAutomaticoParaTerceiro);
        Assert.Equal(objetoEsperado.CarregarJurosMultaDescontoDoDdaVinculoManual, objetoDoBanco.CarregarJurosMultaDescontoDoDdaVinculoManual);
        Assert.Equal(objetoEsperado.ProcessamentoRemessaAutomatico, objetoDoBanco.ProcessamentoRemessaAutomatico);
        Assert.Equal(objetoEsperado.DiasVencimentoPrevisoesPagamento, objetoDoBanco.DiasVencimentoPrevisoesPagamento);
        Assert.Equal(objetoEsperado.ParceiroRiscoSacadoCodigo, objetoDoBanco.ParceiroRiscoSacadoCodigo);
        // Last check: every mapped property must match, so a new property on the contract needs a
        // matching assertion here to be covered.
        Assert.Equal(objetoEsperado.ParceiroRiscoSacadoDescricao, objetoDoBanco.ParceiroRiscoSacadoDescricao);
    }

    #endregion
}
