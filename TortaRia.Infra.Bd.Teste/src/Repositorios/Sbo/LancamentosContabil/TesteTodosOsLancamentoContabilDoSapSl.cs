/*
 * Integration tests for the journal-entry repository, covering reads from a seeded database and
 * writes sent through the SAP Business One Service Layer. Read tests first wipe and refill the
 * header and line tables through the test database helper. They then call the repository's query
 * methods and compare the result, field by field, with entities built by the shared test-data
 * classes. Write tests make the mocked Service Layer API return a real connection and intercept
 * its HTTP traffic with Flurl's HttpTest. They queue a login reply followed by the operation's
 * reply, then check the URL and body of the last recorded request. All collaborators come from the
 * fixture's service provider.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil
{
    /// <summary>
    /// Being in this xUnit collection keeps these tests from running in parallel with the other
    /// migration and repository tests, which matters because they truncate and refill shared
    /// tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsLancamentoContabilDoSapSl
    {
        /// <summary>
        /// Table names used both to clear and seed data; the header table name is also the text the
        /// missing-table test expects to find in the exception.
        /// </summary>
        private const string TabelaDoLancamentoContabil = "OJDT";
        private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";

        /// <summary>
        /// Connection values only feed the SLConnection built in ConfigurarServiceLayerApi; no real
        /// server is reached because HttpTest intercepts the calls, so none of these needs to be
        /// valid.
        /// </summary>
        private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
        private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
        private const string UsuarioDaServiceLayer = "manager";
        private const string SenhaDaServiceLayer = "sap@123";
        private const string SessaoDaServiceLayer = "SessaoDeTeste";
        private const int TempoDaSessaoEmMinutos = 30;
        /// <summary>
        /// JSON property and resource names searched for as plain substrings in the captured URL or
        /// request body, so a rename on the repository side makes the matching assertions fail.
        /// </summary>
        private const string RecursoDeLancamentosContabeis = "JournalEntries";
        private const string RecursoDeCancelamento = "Cancel";
        private const string CampoDoNumeroDaTransacao = "JdtNum";
        private const string CampoDoImpostoDeSelo = "StampTax";
        private const string CampoDoTipoDeContabilizacao = "ECDPostingType";
        private const string CampoDoImpostoAutomatico = "AutoVAT";
        private const string CampoDasLinhasDoLancamento = "JournalEntryLines";
        private const string CampoDoHistorico = "Memo";
        private const string CampoDosItensDeFluxoDeCaixa = "CashFlowAssignments";
        /// <summary>
        /// User-defined field that the seeded header row is expected to carry with the value
        /// FAT-1001.
        /// </summary>
        private const string CampoDeUsuarioDoNumeroDaFatura = "U_IB_NumeroFaturaDDA";
        /// <summary>
        /// Transaction key placed in the simulated insert reply; Incluir must hand this value back
        /// for the insert test to pass.
        /// </summary>
        private const int TransacaoDevolvidaPelaServiceLayer = 7777;
        /// <summary>
        /// Matches the two line rows (one debit, one credit) inserted by SemearLancamentosELinhas
        /// for transaction 9001.
        /// </summary>
        private const int QuantidadeDeLinhasDoLancamentoLiquidado = 2;
        private const int UmUnicoItemDeFluxoDeCaixa = 1;

        /// <summary>
        /// Resolved from the shared fixture provider; the Service Layer API and the SBO version
        /// service are later passed to Mock.Get, which throws unless the provider registered Moq
        /// mocks for them.
        /// </summary>
        private readonly TodosOsLancamentoContabilDoSapSl _todosOsLancamentoContabilDoSapSl;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly IServiceLayerApi _serviceLayerApi;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly string _bancoDeDadosDaEmpresa;
        private readonly string _bancoDeDadosSemAsTabelasDoSap;

        public TesteTodosOsLancamentoContabilDoSapSl(TesteFixture fixture)
        {
            // xUnit builds a new instance for every test, so the migrations run before each test
            // and the schema is in place before any seeding.
            fixture.Provider
                .GetRequiredService<IFabricaDeMigracoes>()
                .RodarTodasMigracoes();

            _todosOsLancamentoContabilDoSapSl = fixture.Provider
                .GetRequiredService<TodosOsLancamentoContabilDoSapSl>();

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
            _todosSboVersion = fixture.Provider.GetRequiredService<ITodosSboVersion>();

            // The null-forgiving operator assumes the test configuration always sets the company
            // database; a missing value only surfaces later, where the name is used.
            _bancoDeDadosDaEmpresa = fixture.Provider
                .GetRequiredService<IDbConnectionString>()
                .CompanyDb!;

            // Second database name used by the failure test, which expects the repository query to
            // throw when that database lacks the SAP tables.
            _bancoDeDadosSemAsTabelasDoSap = fixture.Provider
                .GetRequiredService<IDbConnectionString>()
                .BancoDeDadosDoAddon!;
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_lancamento_contabil_com_as_linhas()
        {
            // Reseeding at the start makes the test independent of data left behind by other tests
            // in the collection.
            SemearLancamentosELinhas();

            var lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            var lancamentoDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPor(
                    9001,
                    comLinhas: true,
                    empresaLocal: null);

            Assert.NotNull(lancamentoDoBanco);
            ValidarLancamentoContabil(lancamentoEsperado, lancamentoDoBanco);
            // The line count is checked separately because ValidarLancamentoContabil compares
            // header fields only.
            Assert.Equal(QuantidadeDeLinhasDoLancamentoLiquidado, lancamentoDoBanco.Linhas.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_lancamento_contabil_sem_as_linhas()
        {
            SemearLancamentosELinhas();

            var lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            var lancamentoDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPor(
                    9001,
                    comLinhas: false,
                    empresaLocal: null);

            Assert.NotNull(lancamentoDoBanco);
            ValidarLancamentoContabil(lancamentoEsperado, lancamentoDoBanco);
            // With comLinhas false the entity must still be returned with a collection that is
            // empty rather than null, otherwise Assert.Empty would fail.
            Assert.Empty(lancamentoDoBanco.Linhas);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_um_lancamento_contabil_inexistente()
        {
            SemearLancamentosELinhas();

            // No seeded transaction has key -1, so the single-key lookup must return null instead
            // of throwing.
            var lancamentoDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPor(
                    transacaoId: -1,
                    comLinhas: true,
                    empresaLocal: null);

            Assert.Null(lancamentoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_lancamento_contabil_da_empresa_local_informada()
        {
            SemearLancamentosELinhas();

            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            var lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            var lancamentoDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPor(
                    9001,
                    comLinhas: true,
                    empresaLocal: empresaLocal);

            Assert.NotNull(lancamentoDoBanco);
            ValidarLancamentoContabil(lancamentoEsperado, lancamentoDoBanco);
            Assert.Equal(QuantidadeDeLinhasDoLancamentoLiquidado, lancamentoDoBanco.Linhas.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_lancamentos_contabeis_de_uma_lista_de_transacoes()
        {
            SemearLancamentosELinhas();

            var transacoes = new List<int>
            {
                9001,
                9002
            };

            var lancamentosDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPor(transacoes, empresaLocal: null);

            Assert.Equal(transacoes.Count, lancamentosDoBanco.Count);
            // Counting plus membership together mean each requested key, 9001 and 9002, came back
            // exactly once, assuming the repository returns no duplicates.
            Assert.All(lancamentosDoBanco, lancamento => Assert.Contains(lancamento.TransacaoId, transacoes));
        }

        [Fact]
        public void Deve_estourar_ao_obter_os_lancamentos_contabeis_em_banco_sem_as_tabelas_do_sap()
        {
            // The local company points at the database without SAP tables, so the query built by
            // the repository hits a missing table.
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);
            var transacoes = new List<int>
            {
                9001
            };

            var excecao = Record.Exception(() => _todosOsLancamentoContabilDoSapSl
                .ObterPor(transacoes, empresaLocal));

            Assert.NotNull(excecao);
            // Only the exception text is checked, through ToString so that inner exceptions are
            // included, not its type, so any error that mentions the header table name passes.
            Assert.Contains(TabelaDoLancamentoContabil, excecao.ToString());
        }

        [Fact]
        public void Deve_devolver_os_lancamentos_sem_consultar_campo_de_usuario_quando_nenhum_campo_e_informado()
        {
            SemearLancamentosELinhas();

            var transacoes = new List<int>
            {
                9001
            };

            var lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            // An empty field list (collection expression []) must behave like a plain lookup,
            // returning the header without querying any user field.
            var lancamentosDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPorComCampoDeUsuario(transacoes, [], empresaLocal: null);

            Assert.Single(lancamentosDoBanco);
            ValidarLancamentoContabil(lancamentoEsperado, lancamentosDoBanco.First());
        }

        [Fact]
        public void Deve_preencher_o_campo_de_usuario_do_lancamento_quando_o_campo_e_informado()
        {
            SemearLancamentosELinhas();

            var transacoes = new List<int>
            {
                9001
            };

            var lancamentosDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPorComCampoDeUsuario(transacoes, [CampoDeUsuarioDoNumeroDaFatura], empresaLocal: null);

            Assert.Single(lancamentosDoBanco);
            // The cast assumes CamposDeUsuario holds a Dictionary<string, object?> at runtime;
            // another implementation would make this throw InvalidCastException rather than fail
            // the assertion.
            Assert.Equal(
                "FAT-1001",
                ((Dictionary<string, object?>)lancamentosDoBanco.First().CamposDeUsuario)[CampoDeUsuarioDoNumeroDaFatura]);
        }

        [Fact]
        public void Deve_preencher_o_campo_de_usuario_do_lancamento_da_empresa_local_informada()
        {
            SemearLancamentosELinhas();

            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            var transacoes = new List<int>
            {
                9001
            };

            var lancamentosDoBanco = _todosOsLancamentoContabilDoSapSl
                .ObterPorComCampoDeUsuario(transacoes, [CampoDeUsuarioDoNumeroDaFatura], empresaLocal);

            Assert.Single(lancamentosDoBanco);
            Assert.Equal(
                "FAT-1001",
                ((Dictionary<string, object?>)lancamentosDoBanco.First().CamposDeUsuario)[CampoDeUsuarioDoNumeroDaFatura]);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_o_lancamento_contabil_pela_service_layer()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

            // HttpTest captures every Flurl call made while it is alive and is disposed at the end
            // of the test, so the recorded log and queued replies belong only to this test.
            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            // Incluir is expected to return the key from the simulated reply (7777), not one read
            // from the database.
            var transacaoId = _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            Assert.Equal(TransacaoDevolvidaPelaServiceLayer, transacaoId);
            Assert.Contains(RecursoDeLancamentosContabeis, ObterCaminhoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Deve_enviar_os_campos_fixos_de_inclusao_no_corpo_da_requisicao()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            var corpoDaRequisicao = ObterCorpoDaUltimaRequisicao(requisicoesSimuladas);

            Assert.Contains(CampoDoNumeroDaTransacao, corpoDaRequisicao);
            Assert.Contains(CampoDoImpostoDeSelo, corpoDaRequisicao);
            Assert.Contains(CampoDoTipoDeContabilizacao, corpoDaRequisicao);
            Assert.Contains(CampoDoImpostoAutomatico, corpoDaRequisicao);
            Assert.Contains(CampoDasLinhasDoLancamento, corpoDaRequisicao);
        }

        [Fact]
        public void Deve_truncar_o_historico_no_limite_do_sap_dez_ao_incluir()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComHistoricoLongo();

            // Mocks come from the shared provider, so this setup changes the version answer seen
            // by later tests that also use Incluir until another setup overrides it.
            Mock.Get(_todosSboVersion)
                .Setup(x => x.EhSap10OuSuperior())
                .Returns(true);

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            // The assertion reads the entity passed in, so Incluir is expected to shorten
            // Historico on that same object; with SAP 10 or later the limit is 254 characters.
            Assert.Equal(254, lancamento.Historico.Length);
            Assert.Contains(CampoDoHistorico, ObterCorpoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Deve_truncar_o_historico_no_limite_anterior_ao_sap_dez_ao_incluir()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComHistoricoLongo();

            Mock.Get(_todosSboVersion)
                .Setup(x => x.EhSap10OuSuperior())
                .Returns(false);

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            // Same long text as the previous test, but with the version mock returning false the
            // limit drops to 50 characters.
            Assert.Equal(50, lancamento.Historico.Length);
            Assert.Contains(CampoDoHistorico, ObterCorpoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Nao_deve_enviar_as_linhas_do_lancamento_quando_o_lancamento_nao_tem_linhas()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            // The settled entity from test data carries no lines, and in that case the request
            // body must omit the lines property entirely, not send an empty array.
            Assert.DoesNotContain(CampoDasLinhasDoLancamento, ObterCorpoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Deve_enviar_o_item_de_fluxo_de_caixa_apenas_para_a_linha_que_informa_o_item()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueDevolveOLancamentoIncluido(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Incluir(lancamento, empresaLocal: null);

            var corpoDaRequisicao = ObterCorpoDaUltimaRequisicao(requisicoesSimuladas);

            // ContarOcorrencias counts the property name in the serialized body; exactly one hit
            // means only one line of the test entity carries a cash-flow item, and the other line
            // must not emit an empty property.
            Assert.Equal(UmUnicoItemDeFluxoDeCaixa, ContarOcorrencias(corpoDaRequisicao, CampoDosItensDeFluxoDeCaixa));
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_o_lancamento_contabil_pela_service_layer()
        {
            var lancamentoAntigo = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            var lancamentoNovo = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueAceitaARequisicao(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Atualizar(lancamentoAntigo, lancamentoNovo, empresaLocal: null);

            // The update must target the entity's own key, 9001 in the test data, as an addressed
            // resource such as JournalEntries(9001).
            Assert.Contains(MontarCaminhoDoLancamento(9001), ObterCaminhoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Nao_deve_enviar_os_campos_fixos_de_inclusao_ao_atualizar()
        {
            var lancamentoAntigo = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            var lancamentoNovo = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueAceitaARequisicao(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Atualizar(lancamentoAntigo, lancamentoNovo, empresaLocal: null);

            var corpoDaRequisicao = ObterCorpoDaUltimaRequisicao(requisicoesSimuladas);

            // These two properties appear in the insert body (see the include test) but must be
            // left out of an update; the other insert-only fields are not checked here.
            Assert.DoesNotContain(CampoDoImpostoDeSelo, corpoDaRequisicao);
            Assert.DoesNotContain(CampoDoTipoDeContabilizacao, corpoDaRequisicao);
        }

        [Fact]
        public void Deve_enviar_a_linha_que_nao_tem_par_no_lancamento_do_banco_ao_atualizar()
        {
            var lancamentoAntigo = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            // The new entity has a line belonging to another transaction, so it has no counterpart
            // among the old lines and must still be sent in the lines property.
            var lancamentoNovoComLinhaDeOutroLancamento = DadosDeLancamentoContabilParaTeste
                .ObterLancamentoDoBancoComLinhaDeOutraTransacao();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueAceitaARequisicao(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl
                .Atualizar(lancamentoAntigo, lancamentoNovoComLinhaDeOutroLancamento, empresaLocal: null);

            Assert.Contains(CampoDasLinhasDoLancamento, ObterCorpoDaUltimaRequisicao(requisicoesSimuladas));
        }

        [Fact]
        public void Deve_ser_possivel_cancelar_o_lancamento_contabil_pela_service_layer()
        {
            var lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            using var requisicoesSimuladas = new Flurl.Http.Testing.HttpTest();
            ConfigurarServiceLayerQueAceitaARequisicao(requisicoesSimuladas);

            _todosOsLancamentoContabilDoSapSl.Cancelar(lancamento, empresaLocal: null);

            var caminhoDaRequisicao = ObterCaminhoDaUltimaRequisicao(requisicoesSimuladas);

            Assert.Contains(MontarCaminhoDoLancamento(9001), caminhoDaRequisicao);
            // Cancellation goes to the Cancel action on the addressed entry, so both the key and
            // the action name must appear in the URL.
            Assert.Contains(RecursoDeCancelamento, caminhoDaRequisicao);
        }

        [Fact]
        public void Deve_indicar_que_o_lancamento_ja_foi_cancelado_quando_existe_lancamento_de_estorno()
        {
            SemearLancamentosELinhas();

            // Transaction 9002 is the seeded reversed entry; a reversal row for it exists, so the
            // check must return true.
            var jaCancelado = _todosOsLancamentoContabilDoSapSl
                .LancamentoJaCancelado(9002);

            Assert.True(jaCancelado);
        }

        [Fact]
        public void Deve_indicar_que_o_lancamento_nao_foi_cancelado_quando_nao_existe_lancamento_de_estorno()
        {
            SemearLancamentosELinhas();

            // Transaction 9001 is the settled entry with no reversal row, so the check must return
            // false.
            var jaCancelado = _todosOsLancamentoContabilDoSapSl
                .LancamentoJaCancelado(9001);

            Assert.False(jaCancelado);
        }

        [Fact]
        public void Deve_guardar_os_campos_de_usuario_atribuidos_ao_repositorio()
        {
            var camposDeUsuario = new Dictionary<string, object?>
            {
                [CampoDeUsuarioDoNumeroDaFatura] = "FAT-1001"
            };

            _todosOsLancamentoContabilDoSapSl.CamposDeUsuario = camposDeUsuario;

            // Equal on dictionaries compares entries, so this passes whether the setter keeps the
            // same instance or an equal copy.
            Assert.Equal(camposDeUsuario, (Dictionary<string, object?>)_todosOsLancamentoContabilDoSapSl.CamposDeUsuario);
        }

        private static string MontarCaminhoDoLancamento(int transacaoId)
        {
            // Builds the addressed-entity segment, for example 9001 gives JournalEntries(9001),
            // which the update and cancel tests search for in the URL.
            return $"{RecursoDeLancamentosContabeis}({transacaoId})";
        }

        private void ConfigurarServiceLayerQueDevolveOLancamentoIncluido(
            Flurl.Http.Testing.HttpTest requisicoesSimuladas)
        {
            ConfigurarServiceLayerApi();

            // Flurl HttpTest answers calls in queue order, so the login reply must come first; the
            // connection logs in before sending the entry.
            requisicoesSimuladas
                .RespondWithJson(
                    new LoginResponse<string, int>(
                        SessaoDaServiceLayer,
                        TempoDaSessaoEmMinutos));

            // Second queued reply answers the insert itself with the transaction key that Incluir
            // is expected to return.
            requisicoesSimuladas
                .RespondWithJson(
                    new TransactionResultBody<int>(
                        TransacaoDevolvidaPelaServiceLayer));
        }

        private void ConfigurarServiceLayerQueAceitaARequisicao(Flurl.Http.Testing.HttpTest requisicoesSimuladas)
        {
            ConfigurarServiceLayerApi();

            requisicoesSimuladas.RespondWithJson(
                new LoginResponse<string, int>(
                    SessaoDaServiceLayer,
                    TempoDaSessaoEmMinutos));
            // Update and cancel only need a successful empty reply; the tests inspect the outgoing
            // request, not the response.
            requisicoesSimuladas.RespondWithJson(new EmptyResponse());
        }

        private void ConfigurarServiceLayerApi()
        {
            // Any connection-string argument gets a fresh SLConnection, whose requests are then
            // captured by the active HttpTest.
            Mock.Get(_serviceLayerApi)
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(
                    RaizDaServiceLayer,
                    BancoDaEmpresaNaServiceLayer,
                    UsuarioDaServiceLayer,
                    SenhaDaServiceLayer));
        }

        private static string ObterCaminhoDaUltimaRequisicao(Flurl.Http.Testing.HttpTest requisicoesSimuladas)
        {
            // The last call is the business request, since the login reply was consumed earlier;
            // its full URL includes the resource path and key.
            return requisicoesSimuladas.CallLog.Last().Request.Url.ToString();
        }

        private static string ObterCorpoDaUltimaRequisicao(Flurl.Http.Testing.HttpTest requisicoesSimuladas)
        {
            // RequestBody is the serialized payload as sent, so assertions on it are plain
            // substring checks against property names.
            return requisicoesSimuladas.CallLog.Last().RequestBody;
        }

        private static int ContarOcorrencias(string conteudo, string trecho)
        {
            // Splitting on the searched text yields one more piece than there are hits; for
            // example "aXbXc" split on "X" gives 3 pieces, so 2 occurrences.
            return conteudo.Split(trecho).Length - 1;
        }

        private void SemearLancamentosELinhas()
        {
            // Both tables are emptied before inserting, so a rerun or a previous test cannot leave
            // duplicate keys or extra lines that would change counts.
            _banco.LimparTabela(TabelaDoLancamentoContabil);
            _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil);

            // Three headers are seeded: the settled one (9001), the reversed one (9002) and the
            // reversal entry that makes 9002 count as cancelled.
            _banco.Inserir(
                TabelaDoLancamentoContabil,
                DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoLiquidado());

            _banco.Inserir(
                TabelaDoLancamentoContabil,
                DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoEstornado());

            _banco.Inserir(
                TabelaDoLancamentoContabil,
                DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoDeEstorno());

            // The two lines belong to transaction 9001, giving the count of 2 expected when lines
            // are loaded.
            _banco.Inserir(
                TabelaDaLinhaDoLancamentoContabil,
                DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeDebito());

            _banco.Inserir(
                TabelaDaLinhaDoLancamentoContabil,
                DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeCredito());
        }

        private void ValidarLancamentoContabil(LancamentoContabil objetoEsperado, LancamentoContabil objetoDoBanco)
        {
            // Compares header fields one by one; Linhas and CamposDeUsuario are not compared, so
            // callers check those separately.
            Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
            Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
            Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
            Assert.Equal(objetoEsperado.DataDocumento, objetoDoBanco.DataDocumento);
            Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
            Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
            Assert.Equal(objetoEsperado.Ref1Lancamento, objetoDoBanco.Ref1Lancamento);
            Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.Total, objetoDoBanco.Total);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.DataSource, objetoDoBanco.DataSource);
            Assert.Equal(objetoEsperado.NumeroLote, objetoDoBanco.NumeroLote);
            Assert.Equal(objetoEsperado.TransacaoEstorno, objetoDoBanco.TransacaoEstorno);
            Assert.Equal(objetoEsperado.CodigoTransacao, objetoDoBanco.CodigoTransacao);
            Assert.Equal(objetoEsperado.NumeroDaFatura, objetoDoBanco.NumeroDaFatura);
            Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
            Assert.Equal(objetoEsperado.AnexoId, objetoDoBanco.AnexoId);
        }
    }
}
