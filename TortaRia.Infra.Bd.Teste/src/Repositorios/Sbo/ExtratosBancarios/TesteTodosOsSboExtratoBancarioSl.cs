/*
 * Exercises the repository that writes bank statements through the Service Layer, checking the
 * HTTP traffic it produces rather than database rows. Each test builds a statement with the shared
 * test factory, opens a Flurl HttpTest and queues its replies in call order: the first reply
 * answers the login, the second answers the statement request. A mocked IServiceLayerApi hands the
 * repository a real B1SLayer connection aimed at a fake root, so real requests are built and then
 * intercepted. After Incluir or Apagar runs, helpers pick the last logged call whose path names
 * the statement resource and read its body or path for the assertions.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Flurl.Http.Testing;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ExtratosBancarios
{
    /// <summary>
    /// Tests in the same xUnit collection share its fixture and never run in parallel with each
    /// other, which keeps the migrated test database consistent across classes.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsSboExtratoBancarioSl
    {
        private const string TabelaDoExtratoBancario = "OBNK";
        private const int SequenciaInexistente = 999;

        /// <summary>
        /// This value is placed in BankCode by the fake reply, and Incluir must hand it back
        /// unchanged as the new sequence.
        /// </summary>
        private const int SequenciaGeradaPeloSap = 42;
        private const int QuantidadeDeExtratosCadastrados = 2;
        /// <summary>
        /// This is the limit the repository is expected to cut the history to. A 300-character
        /// history must arrive as its first 254 characters.
        /// </summary>
        private const int QuantidadeMaximaDeCaracteresDoHistorico = 254;
        private const int QuantidadeDeCaracteresDoHistoricoLongo = 300;
        private const char CaractereDoHistoricoLongo = 'H';

        /// <summary>
        /// Fake root given to the connection. The HttpTest opened in each test answers every
        /// request, so this host is never reached.
        /// </summary>
        private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
        private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
        private const string UsuarioDaServiceLayer = "manager";
        private const string SenhaDaServiceLayer = "<senha-da-service-layer>";
        private const string SessaoDaServiceLayer = "SessaoDeTeste";
        private const int TempoDaSessaoEmMinutos = 30;

        /// <summary>
        /// Path fragment that tells the statement request apart from the login call in the call
        /// log.
        /// </summary>
        private const string RecursoDeExtratosBancarios = "BankPages";
        /// <summary>
        /// The due date must be sent as a date-only string with no time part.
        /// </summary>
        private const string FormatoDaDataNaServiceLayer = "yyyy-MM-dd";

        /// <summary>
        /// JSON property names expected in the request body. They must match the serialized names
        /// exactly, including case, because GetProperty is case-sensitive.
        /// </summary>
        private const string CampoDaConta = "AccountCode";
        private const string CampoDaReferencia = "Reference";
        private const string CampoDoHistorico = "Memo";
        private const string CampoDoCodigoExterno = "ExternalCode";
        private const string CampoDoVencimento = "DueDate";
        private const string CampoDoCodigoDoExtrato = "StatementNumber";
        private const string CampoDoDocumento = "InvoiceNumberEx";
        private const string CampoDoValorDeDebito = "DebitAmount";
        private const string CampoDoValorDeCredito = "CreditAmount";

        /// <summary>
        /// With a history, the body carries nine properties. Without one, the Memo property is left
        /// out entirely instead of being sent as null, which gives eight.
        /// </summary>
        private const int QuantidadeDeCamposEnviadosAoIncluir = 9;
        private const int QuantidadeDeCamposEnviadosAoIncluirSemHistorico = 8;

        /// <summary>
        /// Body and status of the refused reply. A 500 status makes Flurl treat the call as failed
        /// and throw.
        /// </summary>
        private const string MensagemDeErroDaServiceLayer = "Extrato bancario recusado pela Service Layer";
        private const int StatusDeErroDaServiceLayer = 500;

        private readonly IBancoDeDadosParaTeste _banco;
        private readonly IDataConnectionFactory _fabricaDeConexao;
        private readonly MapeamentoCache _mapeamentoCache;
        private readonly string _bancoDaEmpresaDeTeste;

        /// <summary>
        /// xUnit builds a new instance for every test, so the migrations run before each one. The
        /// services come from the collection fixture's provider.
        /// </summary>
        public TesteTodosOsSboExtratoBancarioSl(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
            // Only the company database name is taken here, to be placed on the fake logged-in
            // company in CriarRepositorio.
            _bancoDaEmpresaDeTeste = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        /// <summary>
        /// Happy path: checks the returned sequence and every field in the request body against the
        /// input, with nothing extra sent.
        /// </summary>
        [Fact]
        public void Deve_enviar_o_extrato_bancario_para_a_service_layer_e_devolver_a_sequencia_gerada()
        {
            // Every test reuses the same statement data and changes only the history where the
            // test needs it.
            var extratoParaIncluir = DadosDeExtratoBancarioParaTeste.ObterExtratoBancario(
                sequencia: 1,
                contaCodigo: "11301",
                contaNome: "BeldeLor - Conta Movimento",
                referencia: "REF-000001",
                historico: "Liquidacao de boleto de cobranca",
                valorDebito: 0,
                valorCredito: 1500.75,
                conciliacaoCodigo: 77,
                codigoExterno: "EXT-0001",
                codigoExtrato: 45,
                documento: "900123",
                tipoObjeto: 25,
                parceiroCodigo: "C00001",
                parceiroNome: "Cliente de Teste LTDA",
                tipoTransacao: "C",
                ordem: 3);

            // Disposing the HttpTest at the end of the test stops interception. Replies are
            // consumed in the order they are queued, so the login reply must come first.
            using var requisicoesSimuladas = new HttpTest();
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            // This second reply answers the statement request, and its BankCode of 42 is what
            // Incluir should return.
            requisicoesSimuladas.RespondWithJson(new { BankCode = SequenciaGeradaPeloSap });

            // The connection is real so that B1SLayer builds real login and statement requests.
            // Only the transport is faked, by the HttpTest.
            var serviceLayerSimulada = new Mock<IServiceLayerApi>();
            serviceLayerSimulada
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

            // A transaction-control mock with no setup. Under Moq's default loose behavior, any
            // call on it succeeds and returns default values.
            var repositorio = CriarRepositorio(new Mock<IControleDeTransacao>().Object, serviceLayerSimulada.Object);

            var sequenciaGerada = repositorio.Incluir(extratoParaIncluir);

            // The returned value must equal the BankCode in the fake reply, which shows the
            // sequence is read from the response and not from the input, whose sequence is 1.
            Assert.Equal(SequenciaGeradaPeloSap, sequenciaGerada);

            var extratoEnviado = ObterExtratoEnviado(requisicoesSimuladas);
            // Counting the properties makes an extra or missing field fail the test, not only a
            // wrong value.
            Assert.Equal(QuantidadeDeCamposEnviadosAoIncluir, extratoEnviado.EnumerateObject().Count());
            Assert.Equal("11301", extratoEnviado.GetProperty(CampoDaConta).GetString());
            Assert.Equal("REF-000001", extratoEnviado.GetProperty(CampoDaReferencia).GetString());
            Assert.Equal("Liquidacao de boleto de cobranca", extratoEnviado.GetProperty(CampoDoHistorico).GetString());
            Assert.Equal("EXT-0001", extratoEnviado.GetProperty(CampoDoCodigoExterno).GetString());
            // Compared as text in the expected date format, so a time part or a different layout
            // in the body fails the check.
            Assert.Equal(extratoParaIncluir.Vencimento.ToString(FormatoDaDataNaServiceLayer), extratoEnviado.GetProperty(CampoDoVencimento).GetString());
            Assert.Equal(45, extratoEnviado.GetProperty(CampoDoCodigoDoExtrato).GetInt32());
            Assert.Equal("900123", extratoEnviado.GetProperty(CampoDoDocumento).GetString());
            // The debit is sent as a number even when it is zero, so the property must exist and
            // read 0.
            Assert.Equal(0d, extratoEnviado.GetProperty(CampoDoValorDeDebito).GetDouble());
            Assert.Equal(1500.75, extratoEnviado.GetProperty(CampoDoValorDeCredito).GetDouble());
        }

        [Fact]
        public void Deve_truncar_o_historico_do_extrato_bancario_ao_enviar_para_a_service_layer()
        {
            // 300 copies of 'H' go in, and the expected body value is 254 copies. Because all the
            // characters are equal, the comparison checks the cut length.
            var historicoMaiorQueOLimite = new string(CaractereDoHistoricoLongo, QuantidadeDeCaracteresDoHistoricoLongo);
            var historicoEsperado = new string(CaractereDoHistoricoLongo, QuantidadeMaximaDeCaracteresDoHistorico);
            var extratoParaIncluir = DadosDeExtratoBancarioParaTeste.ObterExtratoBancario(
                sequencia: 1,
                contaCodigo: "11301",
                contaNome: "BeldeLor - Conta Movimento",
                referencia: "REF-000001",
                historico: historicoMaiorQueOLimite,
                valorDebito: 0,
                valorCredito: 1500.75,
                conciliacaoCodigo: 77,
                codigoExterno: "EXT-0001",
                codigoExtrato: 45,
                documento: "900123",
                tipoObjeto: 25,
                parceiroCodigo: "C00001",
                parceiroNome: "Cliente de Teste LTDA",
                tipoTransacao: "C",
                ordem: 3);

            // Same two replies as the happy path; only the Memo value is examined in this test.
            using var requisicoesSimuladas = new HttpTest();
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            requisicoesSimuladas.RespondWithJson(new { BankCode = SequenciaGeradaPeloSap });

            var serviceLayerSimulada = new Mock<IServiceLayerApi>();
            serviceLayerSimulada
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

            var repositorio = CriarRepositorio(new Mock<IControleDeTransacao>().Object, serviceLayerSimulada.Object);

            repositorio.Incluir(extratoParaIncluir);

            var extratoEnviado = ObterExtratoEnviado(requisicoesSimuladas);
            // Only the Memo property is checked here, because the other fields are covered by the
            // happy-path test.
            Assert.Equal(historicoEsperado, extratoEnviado.GetProperty(CampoDoHistorico).GetString());
        }

        [Fact]
        public void Deve_omitir_o_historico_ao_enviar_para_a_service_layer_um_extrato_bancario_sem_historico()
        {
            var extratoParaIncluir = DadosDeExtratoBancarioParaTeste.ObterExtratoBancario(
                sequencia: 1,
                contaCodigo: "11301",
                contaNome: "BeldeLor - Conta Movimento",
                referencia: "REF-000001",
                historico: null,
                valorDebito: 0,
                valorCredito: 1500.75,
                conciliacaoCodigo: 77,
                codigoExterno: "EXT-0001",
                codigoExtrato: 45,
                documento: "900123",
                tipoObjeto: 25,
                parceiroCodigo: "C00001",
                parceiroNome: "Cliente de Teste LTDA",
                tipoTransacao: "C",
                ordem: 3);

            using var requisicoesSimuladas = new HttpTest();
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            requisicoesSimuladas.RespondWithJson(new { BankCode = SequenciaGeradaPeloSap });

            var serviceLayerSimulada = new Mock<IServiceLayerApi>();
            serviceLayerSimulada
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

            var repositorio = CriarRepositorio(new Mock<IControleDeTransacao>().Object, serviceLayerSimulada.Object);

            repositorio.Incluir(extratoParaIncluir);

            var extratoEnviado = ObterExtratoEnviado(requisicoesSimuladas);
            // Expects eight properties and no Memo: a null history must drop the property, not
            // send it empty or null.
            Assert.Equal(QuantidadeDeCamposEnviadosAoIncluirSemHistorico, extratoEnviado.EnumerateObject().Count());
            Assert.DoesNotContain(CampoDoHistorico, extratoEnviado.EnumerateObject().Select(campo => campo.Name));
        }

        [Fact]
        public void Deve_propagar_a_excecao_quando_a_service_layer_recusa_a_inclusao_do_extrato_bancario()
        {
            var extratoParaIncluir = DadosDeExtratoBancarioParaTeste.ObterExtratoBancario(
                sequencia: 1,
                contaCodigo: "11301",
                contaNome: "BeldeLor - Conta Movimento",
                referencia: "REF-000001",
                historico: "Liquidacao de boleto de cobranca",
                valorDebito: 0,
                valorCredito: 1500.75,
                conciliacaoCodigo: 77,
                codigoExterno: "EXT-0001",
                codigoExtrato: 45,
                documento: "900123",
                tipoObjeto: 25,
                parceiroCodigo: "C00001",
                parceiroNome: "Cliente de Teste LTDA",
                tipoTransacao: "C",
                ordem: 3);

            // The login succeeds, and then the statement request gets the 500 reply with a
            // plain-text body.
            using var requisicoesSimuladas = new HttpTest();
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            requisicoesSimuladas.RespondWith(MensagemDeErroDaServiceLayer, StatusDeErroDaServiceLayer);

            var serviceLayerSimulada = new Mock<IServiceLayerApi>();
            serviceLayerSimulada
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

            var repositorio = CriarRepositorio(new Mock<IControleDeTransacao>().Object, serviceLayerSimulada.Object);

            // Record.Exception returns the thrown exception, or null if nothing was thrown. The
            // test accepts any exception type and requires only that the failure reaches the
            // caller.
            var excecao = Record.Exception(() => repositorio.Incluir(extratoParaIncluir));

            Assert.NotNull(excecao);
        }

        /// <summary>
        /// Deletion is checked through the request path alone, which must carry the account code
        /// and the statement sequence.
        /// </summary>
        [Fact]
        public void Deve_apagar_o_extrato_bancario_pela_conta_e_pela_sequencia_na_service_layer()
        {
            var extratoParaApagar = DadosDeExtratoBancarioParaTeste.ObterExtratoBancario(
                sequencia: 1,
                contaCodigo: "11301",
                contaNome: "BeldeLor - Conta Movimento",
                referencia: "REF-000001",
                historico: "Liquidacao de boleto de cobranca",
                valorDebito: 0,
                valorCredito: 1500.75,
                conciliacaoCodigo: 77,
                codigoExterno: "EXT-0001",
                codigoExtrato: 45,
                documento: "900123",
                tipoObjeto: 25,
                parceiroCodigo: "C00001",
                parceiroNome: "Cliente de Teste LTDA",
                tipoTransacao: "C",
                ordem: 3);

            using var requisicoesSimuladas = new HttpTest();
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            // An empty JSON object serves as the reply to the delete request.
            requisicoesSimuladas.RespondWithJson(new { });

            var serviceLayerSimulada = new Mock<IServiceLayerApi>();
            serviceLayerSimulada
                .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

            var repositorio = CriarRepositorio(new Mock<IControleDeTransacao>().Object, serviceLayerSimulada.Object);

            repositorio.Apagar(extratoParaApagar);

            var caminhoDaRequisicao = ObterCaminhoDaRequisicaoDoExtrato(requisicoesSimuladas);
            Assert.Contains("11301", caminhoDaRequisicao);
            // 1.ToString() yields "1", the sequence the statement was built with.
            Assert.Contains(1.ToString(), caminhoDaRequisicao);
        }

        /// <summary>
        /// Builds the repository under test from the given transaction control and Service Layer
        /// source, a fake logged-in company pointing at the test company database, and the
        /// fixture's shared mapping cache.
        /// </summary>
        private TodosOsSboExtratoBancarioSl CriarRepositorio(
            IControleDeTransacao controleDeTransacao,
            IServiceLayerApi serviceLayerApi)
        {
            var empresaLogada = new EmpresaLogadaParaTeste { CompanyDb = _bancoDaEmpresaDeTeste };

            return new TodosOsSboExtratoBancarioSl(controleDeTransacao, empresaLogada, serviceLayerApi, _mapeamentoCache);
        }

        private static System.Text.Json.JsonElement ObterExtratoEnviado(HttpTest requisicoesSimuladas)
        {
            // Last picks the most recent matching call. It throws if no request to the statement
            // resource was made, and that fails the test.
            var requisicaoDeExtrato = requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.Contains(RecursoDeExtratosBancarios));
            // The raw request body is parsed so its properties can be read by their exact names.
            var payload = System.Text.Json.JsonDocument.Parse(requisicaoDeExtrato.RequestBody);
            return payload.RootElement;
        }

        private static string ObterCaminhoDaRequisicaoDoExtrato(HttpTest requisicoesSimuladas)
        {
            // Same selection as ObterExtratoEnviado, but only the URL path is returned, which is
            // where the tests look for the account and sequence.
            var requisicaoDeExtrato = requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.Contains(RecursoDeExtratosBancarios));
            return requisicaoDeExtrato.Request.Url.Path;
        }

        /// <summary>
        /// Asserts property by property that two statements match, so a failure names the first
        /// differing property instead of reporting a whole-object mismatch.
        /// </summary>
        private void ValidarExtratoBancario(ExtratoBancario objetoEsperado, ExtratoBancario objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Sequencia, objetoDoBanco.Sequencia);
            Assert.Equal(objetoEsperado.ContaCodigo, objetoDoBanco.ContaCodigo);
            Assert.Equal(objetoEsperado.ContaNome, objetoDoBanco.ContaNome);
            Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
            Assert.Equal(objetoEsperado.Vencimento, objetoDoBanco.Vencimento);
            Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
            Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
            Assert.Equal(objetoEsperado.ConciliacaoCodigo, objetoDoBanco.ConciliacaoCodigo);
            Assert.Equal(objetoEsperado.CodigoExterno, objetoDoBanco.CodigoExterno);
            Assert.Equal(objetoEsperado.CodigoExtrato, objetoDoBanco.CodigoExtrato);
            Assert.Equal(objetoEsperado.Documento, objetoDoBanco.Documento);
            Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
            Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
            Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
            Assert.Equal(objetoEsperado.TipoTransacao, objetoDoBanco.TipoTransacao);
            Assert.Equal(objetoEsperado.Ordem, objetoDoBanco.Ordem);
        }
    }
}
