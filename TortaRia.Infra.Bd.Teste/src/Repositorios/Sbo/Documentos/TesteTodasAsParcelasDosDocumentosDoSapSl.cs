/*
 * Integration tests for the installment repository resolved from the fixture. They cover reads
 * against real document and installment tables, and due-date updates sent over HTTP through the
 * B1SLayer client. Most read tests reseed the tables through the Semear helpers, call one
 * repository query and compare the rows field by field in ValidarParcelaDoDocumentoDoSap. The
 * update tests queue fake responses with Flurl's HttpTest and make the mocked IServiceLayerApi
 * return a fresh SLConnection, so no real server is reached. Tables and mock live in the shared
 * fixture, so each test rebuilds the state it depends on instead of relying on test order.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using Moq;
using System.Text.Json;
using B1SLayer;
using Flurl.Http.Testing;
using Xunit;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos
{
    /// <summary>
    /// Tests in the same xUnit collection share the collection fixture and do not run in parallel
    /// with one another, which these tests need because they delete and reinsert rows in the same
    /// tables.
    /// </summary>
    [Xunit.Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsParcelasDosDocumentosDoSapSl
    {
        /// <summary>
        /// Resolved from the fixture's container rather than constructed here, so its own
        /// dependencies come from the same registrations the tests configure.
        /// </summary>
        private readonly TodasAsParcelasDosDocumentosDoSapSl _todasAsParcelasDosDocumentosDoSapSl;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Name of the company database; read tests build the local company from it and
        /// ObterPorComCampoDeUsuario receives it directly as its last argument.
        /// </summary>
        private readonly string _bancoDeDadosDaEmpresa;

        /// <summary>
        /// Must be a Moq mock, because ConfigurarConexaoComAServiceLayer calls Mock.Get on it,
        /// which throws for an object that is not a mock.
        /// </summary>
        private readonly IServiceLayerApi _serviceLayerApi;

        /// <summary>
        /// Used only by the test that expects a query to fail because the document tables are
        /// absent from this database.
        /// </summary>
        private readonly string _bancoDeDadosSemAsTabelasDoSap;

        /// <summary>
        /// Table names for the seeding helpers; the invoice installment table name is also expected
        /// in the error message of the failing-query test.
        /// </summary>
        private const string TabelaDaNotaFiscalDeEntrada = "OPCH";
        private const string TabelaDaNotaDeCreditoDeCompra = "ORPC";
        private const string TabelaDeParcelaDaNotaFiscalDeEntrada = "PCH6";
        private const string TabelaDeParcelaDaNotaDeCreditoDeCompra = "RPC6";
        /// <summary>
        /// Seeding inserts three installments for document 500 plus a fourth row that the document
        /// filter must exclude, so a correct query returns 3.
        /// </summary>
        private const int QuantidadeDeParcelasDaNotaFiscalDeEntrada = 3;
        /// <summary>
        /// The three installments of document 500 plus the single credit note installment: 3 + 1 =
        /// 4.
        /// </summary>
        private const int QuantidadeDeParcelasDosDoisTiposDeDocumento = 4;
        /// <summary>
        /// Filtering both documents by installment number 1 yields one row from each table, hence
        /// 2.
        /// </summary>
        private const int QuantidadeDeParcelasDosDoisTiposDeDocumentoNaMesmaParcela = 2;
        /// <summary>
        /// Named values for the last argument of AtualizarVencimentoDasParcelas: true returns
        /// failures as items, false lets the exception escape to the caller.
        /// </summary>
        private const bool RetornarDocumentoComErros = true;
        private const bool NaoRetornarDocumentoComErros = false;
        /// <summary>
        /// Connection values for the SLConnection built in ConfigurarConexaoComAServiceLayer;
        /// HttpTest intercepts the calls, so these values reach no real server.
        /// </summary>
        private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
        private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
        private const string UsuarioDaServiceLayer = "manager";
        private const string SenhaDaServiceLayer = "sap@123";
        private const string SessaoDaServiceLayer = "SessaoDeTeste";
        private const int TempoDaSessaoEmMinutos = 30;
        /// <summary>
        /// Body and status of the second queued response in the rejecting setup, which makes the
        /// update call fail.
        /// </summary>
        private const string MensagemDeErroDaServiceLayer = "Parcela bloqueada pela Service Layer";
        private const int StatusDeErroDaServiceLayer = 500;
        /// <summary>
        /// Path fragment and JSON property names that ObterParcelaEnviada uses to find the update
        /// request and read its body.
        /// </summary>
        private const string RecursoDeNotasFiscais = "Invoices";
        private const string CampoDasParcelasDoDocumento = "DocumentInstallments";
        private const string CampoDoIdDaParcela = "InstallmentId";
        private const string CampoDoVencimento = "DueDate";
        private const string FormatoDeDataDaServiceLayer = "yyyy-MM-dd";
        /// <summary>
        /// Index into the sent installment array; a single installment is sent, so it sits at
        /// position 0.
        /// </summary>
        private const int PrimeiraParcelaEnviada = 0;
        /// <summary>
        /// Object type values that, together with a DocEntry, form the IdDoDocumento keys passed to
        /// the repository.
        /// </summary>
        private const int ObjetoDaNotaFiscalDeEntrada = 18;
        private const int ObjetoDaNotaDeCreditoDeCompra = 19;
        /// <summary>
        /// Document 501 is seeded only so that its rows must be filtered out; 500 and 502 are the
        /// documents the tests query.
        /// </summary>
        private const int DocEntryDaNotaFiscalDeEntrada = 500;
        private const int DocEntryDeOutraNotaFiscalDeEntrada = 501;
        private const int DocEntryDaNotaDeCreditoDeCompra = 502;
        /// <summary>
        /// In the seeded data, number 1 is the open, partially paid installment, 2 the fully paid
        /// one and 3 the closed one, as the tests below rely on.
        /// </summary>
        private const int PrimeiraParcela = 1;
        private const int SegundaParcela = 2;
        private const int TerceiraParcela = 3;
        /// <summary>
        /// User field requested by the user-field tests, with the value the seeded invoice
        /// installment is expected to carry.
        /// </summary>
        private const string CampoDeUsuarioDaFormaDePagamento = "U_IB_FormaPgto";
        private const string FormaDePagamentoEsperada = "BOLETO";

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs once per test: migrations
        /// first, so the tables exist before any query, then the repository, helpers and both
        /// database names are read from the shared provider.
        /// </summary>
        public TesteTodasAsParcelasDosDocumentosDoSapSl(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _todasAsParcelasDosDocumentosDoSapSl = fixture.Provider.GetRequiredService<TodasAsParcelasDosDocumentosDoSapSl>() ??
                throw new Exception("Serviço TodasAsParcelasDosDocumentosDoSapSl não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Both names come from the same IDbConnectionString registration: CompanyDb holds the
            // document tables, while BancoDeDadosDoAddon is expected to lack them.
            _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
            _serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
            _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
        }

        /// <summary>
        /// No seeding here; rows left by other tests may still be in the tables, so an empty result
        /// shows that an empty id list selects nothing rather than every row.
        /// </summary>
        [Xunit.Fact]
        public void Deve_devolver_lista_vazia_ao_obter_todas_as_parcelas_sem_informar_id_de_documento()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterTodasPor(empresaLocal, Array.Empty<IdDoDocumento>());

            //valida
            Assert.NotNull(parcelas);
            // The result must be an empty list, not null, so callers can enumerate it without a
            // null check.
            Assert.Empty(parcelas);
        }

        /// <summary>
        /// Checks the document filter: four installment rows are seeded, but only the three of
        /// document 500 may come back.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_apenas_as_parcelas_do_documento_informado()
        {
            //prepara
            var parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            var parcelaTotalmentePagaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            var parcelaFechadaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaFechadaEsperada();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterTodasPor(empresaLocal, new[] { idDoDocumento });

            //valida
            Assert.Equal(QuantidadeDeParcelasDaNotaFiscalDeEntrada, parcelas.Count);
            // Each installment is found by its number because all three share DocEntry 500; First
            // throws if one is missing, which fails the test.
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, parcelas.First(x => x.InstlmntID == parcelaEmAbertoEsperada.InstlmntID));
            ValidarParcelaDoDocumentoDoSap(parcelaTotalmentePagaEsperada, parcelas.First(x => x.InstlmntID == parcelaTotalmentePagaEsperada.InstlmntID));
            ValidarParcelaDoDocumentoDoSap(parcelaFechadaEsperada, parcelas.First(x => x.InstlmntID == parcelaFechadaEsperada.InstlmntID));
        }

        /// <summary>
        /// Checks that the repository reads both installment tables and merges their rows into one
        /// list.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_as_parcelas_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
        {
            //prepara
            var parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            var parcelaDaNotaDeCreditoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaDaNotaDeCreditoDeCompraEsperada();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            // One id per document type, each pointing at a different pair of header and
            // installment tables.
            var idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento();

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterTodasPor(empresaLocal, idsDosDocumentos);

            //valida
            Assert.Equal(QuantidadeDeParcelasDosDoisTiposDeDocumento, parcelas.Count);
            // The invoice has three installments, so DocEntry and installment number together pick
            // the open one; the credit note has one installment, so its DocEntry alone is enough.
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, parcelas.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry
                && x.InstlmntID == parcelaEmAbertoEsperada.InstlmntID));
            ValidarParcelaDoDocumentoDoSap(parcelaDaNotaDeCreditoEsperada, parcelas.First(x => x.DocEntry == parcelaDaNotaDeCreditoEsperada.DocEntry));
        }

        /// <summary>
        /// ObterPor signals an empty id list with null, unlike ObterTodasPor, which returns an
        /// empty list.
        /// </summary>
        [Xunit.Fact]
        public void Deve_devolver_nulo_ao_obter_uma_parcela_sem_informar_id_de_documento()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            var idsDosDocumentos = Array.Empty<IdDoDocumento>();

            //executa
            var parcela = _todasAsParcelasDosDocumentosDoSapSl.ObterPor(empresaLocal, idsDosDocumentos, PrimeiraParcela);

            //valida
            Assert.Null(parcela);
        }

        /// <summary>
        /// Installment number 2 of document 500 is the fully paid one, so that is the row expected
        /// back.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_a_parcela_pelo_numero_da_parcela()
        {
            //prepara
            var parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new[] { DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada) };

            //executa
            var parcela = _todasAsParcelasDosDocumentosDoSapSl.ObterPor(empresaLocal, idsDosDocumentos,
                SegundaParcela);

            //valida
            Assert.NotNull(parcela);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, parcela);
        }

        /// <summary>
        /// 9 is above the highest seeded installment number, 3, so no row matches and ObterPor must
        /// return null rather than throw.
        /// </summary>
        [Xunit.Fact]
        public void Deve_devolver_nulo_ao_obter_uma_parcela_inexistente()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new[] { DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada) };

            //executa
            var parcela = _todasAsParcelasDosDocumentosDoSapSl.ObterPor(empresaLocal, idsDosDocumentos, 9);

            //valida
            Assert.Null(parcela);
        }

        /// <summary>
        /// Besides the standard columns, the requested user field must be read and exposed under
        /// its own name in CamposDeUsuario.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_a_parcela_com_o_campo_de_usuario_solicitado()
        {
            //prepara
            var parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);
            var camposDeUsuarioParaObter = new[] { CampoDeUsuarioDaFormaDePagamento };

            //executa
            var parcela = _todasAsParcelasDosDocumentosDoSapSl.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, PrimeiraParcela,
                camposDeUsuarioParaObter);

            //valida
            Assert.NotNull(parcela);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, parcela);
            // The lookup uses the same field name that was requested, so a key missing from
            // CamposDeUsuario throws and fails the test.
            Assert.Equal<object>(FormaDePagamentoEsperada, parcela.CamposDeUsuario[CampoDeUsuarioDaFormaDePagamento]);
        }

        /// <summary>
        /// EhParcelaPagaOuFechada must report true for the fully paid installment (2) here and for
        /// the closed one (3) in the next test; only the open, partially paid installment (1) gives
        /// false.
        /// </summary>
        [Xunit.Fact]
        public void Deve_indicar_que_a_parcela_totalmente_paga_esta_paga_ou_fechada()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);

            //executa
            var estaPagaOuFechada = _todasAsParcelasDosDocumentosDoSapSl.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento,
                SegundaParcela);

            //valida
            Assert.True(estaPagaOuFechada);
        }

        [Xunit.Fact]
        public void Deve_indicar_que_a_parcela_fechada_esta_paga_ou_fechada()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);

            //executa
            var estaPagaOuFechada = _todasAsParcelasDosDocumentosDoSapSl.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento,
                TerceiraParcela);

            //valida
            Assert.True(estaPagaOuFechada);
        }

        [Xunit.Fact]
        public void Deve_indicar_que_a_parcela_em_aberto_e_parcialmente_paga_nao_esta_paga_nem_fechada()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);

            //executa
            var estaPagaOuFechada = _todasAsParcelasDosDocumentosDoSapSl.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento,
                PrimeiraParcela);

            //valida
            Assert.False(estaPagaOuFechada);
        }

        /// <summary>
        /// This overload takes a database name instead of a local company; with no document ids it
        /// must return an empty list even though an installment number and a user field are given.
        /// </summary>
        [Xunit.Fact]
        public void Deve_devolver_lista_vazia_ao_obter_parcelas_com_campo_de_usuario_sem_informar_id_de_documento()
        {
            //prepara
            var idsDosDocumentos = new List<IdDoDocumento>();
            var numerosDasParcelas = new List<int> { PrimeiraParcela };
            var camposDeUsuarioParaObter = new[] { CampoDeUsuarioDaFormaDePagamento };

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterPorComCampoDeUsuario(idsDosDocumentos, numerosDasParcelas,
                camposDeUsuarioParaObter, _bancoDeDadosDaEmpresa);

            //valida
            Assert.NotNull(parcelas);
            Assert.Empty(parcelas);
        }

        /// <summary>
        /// Installment number 1 exists in both seeded documents, so one row per document comes
        /// back, 2 in total.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_as_parcelas_com_campo_de_usuario_dos_dois_tipos_de_documento()
        {
            //prepara
            var parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            var parcelaDaNotaDeCreditoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaDaNotaDeCreditoDeCompraEsperada();
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            var idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento().ToList();
            var numerosDasParcelas = new List<int> { PrimeiraParcela };
            var camposDeUsuarioParaObter = new[] { CampoDeUsuarioDaFormaDePagamento };

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterPorComCampoDeUsuario(idsDosDocumentos, numerosDasParcelas,
                camposDeUsuarioParaObter, _bancoDeDadosDaEmpresa);

            //valida
            Assert.Equal(QuantidadeDeParcelasDosDoisTiposDeDocumentoNaMesmaParcela, parcelas.Count);
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, parcelas.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry));
            ValidarParcelaDoDocumentoDoSap(parcelaDaNotaDeCreditoEsperada, parcelas.First(x => x.DocEntry == parcelaDaNotaDeCreditoEsperada.DocEntry));
            // Only the invoice row is checked for the user field value.
            Assert.Equal<object>(FormaDePagamentoEsperada, parcelas.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry)
                .CamposDeUsuario[CampoDeUsuarioDaFormaDePagamento]);
        }

        /// <summary>
        /// The credit note is seeded too, yet asking for installment 2 across both documents must
        /// still resolve to the invoice's fully paid installment.
        /// </summary>
        [Xunit.Fact]
        public void Deve_ser_possivel_obter_a_parcela_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
        {
            //prepara
            var parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            var idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento();

            //executa
            var parcela = _todasAsParcelasDosDocumentosDoSapSl.ObterPor(empresaLocal, idsDosDocumentos,
                SegundaParcela);

            //valida
            Assert.NotNull(parcela);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, parcela);
        }

        /// <summary>
        /// A null database name must fall back to the company database of the current connection;
        /// installment 1 of document 500 is the single expected row.
        /// </summary>
        [Xunit.Fact]
        public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_as_parcelas_com_campo_de_usuario_sem_informar_o_banco()
        {
            //prepara
            var parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            SemearAsParcelasDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new List<IdDoDocumento> { DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada) };
            var numerosDasParcelas = new List<int> { PrimeiraParcela };
            var camposDeUsuarioParaObter = new[] { CampoDeUsuarioDaFormaDePagamento };

            //executa
            var parcelas = _todasAsParcelasDosDocumentosDoSapSl.ObterPorComCampoDeUsuario(idsDosDocumentos, numerosDasParcelas,
                camposDeUsuarioParaObter, null);

            //valida
            Assert.Single(parcelas);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, parcelas.First());
        }

        /// <summary>
        /// HttpTest fakes every Flurl call made while it is in scope; using var disposes it at the
        /// end of the test, which ends the faking.
        /// </summary>
        [Xunit.Fact]
        public void Deve_enviar_o_novo_vencimento_da_parcela_para_a_service_layer()
        {
            //prepara
            using var requisicoesSimuladas = new HttpTest();
            // Must run before the repository call, since the repository is expected to get its
            // connection from the mocked IServiceLayerApi.
            ConfigurarServiceLayer(requisicoesSimuladas);
            var parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

            //executa
            var parcelasQueDeraramErro = _todasAsParcelasDosDocumentosDoSapSl.AtualizarVencimentoDasParcelas(empresaLocal,
                parcelasParaAtualizar, NaoRetornarDocumentoComErros);

            //valida
            Assert.Empty(parcelasQueDeraramErro);
            // Reads back the body the repository actually sent, so the test checks what went over
            // the wire and not just the return value.
            var parcelaEnviada = ObterParcelaEnviada(requisicoesSimuladas);
            Assert.Equal(PrimeiraParcela, parcelaEnviada.GetProperty(CampoDoIdDaParcela).GetInt32());
            // The due date must go out as a date-only string in the yyyy-MM-dd form, compared with
            // the same value formatted here.
            Assert.Equal(parcelasParaAtualizar.First().VencimentoDaParcela.ToString(FormatoDeDataDaServiceLayer), parcelaEnviada.GetProperty(CampoDoVencimento).GetString());
        }

        /// <summary>
        /// With RetornarDocumentoComErros true, the rejected update must be caught and reported as
        /// an item instead of an exception.
        /// </summary>
        [Xunit.Fact]
        public void Deve_devolver_a_parcela_com_o_log_do_erro_quando_a_service_layer_recusa_a_atualizacao()
        {
            //prepara
            using var requisicoesSimuladas = new HttpTest();
            ConfigurarServiceLayerQueRecusaAAtualizacao(requisicoesSimuladas);
            var parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

            //executa
            var parcelasQueDeraramErro = _todasAsParcelasDosDocumentosDoSapSl.AtualizarVencimentoDasParcelas(empresaLocal,
                parcelasParaAtualizar, RetornarDocumentoComErros);

            //valida
            Assert.Single(parcelasQueDeraramErro);
            // The returned item names the document by its DocEntry, 500, and carries a non-blank
            // error log.
            Assert.Equal(DocEntryDaNotaFiscalDeEntrada, parcelasQueDeraramErro.First().DocumentoId);
            Assert.False(string.IsNullOrWhiteSpace(parcelasQueDeraramErro.First().LogErros));
        }

        /// <summary>
        /// Same rejection as the previous test, but with the flag false the repository must let the
        /// exception reach the caller.
        /// </summary>
        [Xunit.Fact]
        public void Deve_propagar_a_excecao_quando_a_service_layer_recusa_a_atualizacao_e_nao_deve_retornar_os_erros()
        {
            //prepara
            using var requisicoesSimuladas = new HttpTest();
            ConfigurarServiceLayerQueRecusaAAtualizacao(requisicoesSimuladas);
            var parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

            //executa
            var excecao = Xunit.Record.Exception(() => _todasAsParcelasDosDocumentosDoSapSl.AtualizarVencimentoDasParcelas(empresaLocal,
                parcelasParaAtualizar, NaoRetornarDocumentoComErros));

            //valida
            Assert.NotNull(excecao);
        }

        /// <summary>
        /// Builds one update for installment 1 of document 500; the last argument is passed as
        /// null.
        /// </summary>
        private List<DocumentoOuParcela> ObterParcelasParaAtualizarVencimento()
        {
            return [DadosDeDocumentoOuParcelaParaTeste.ObterParcelaParaAtualizarVencimento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada, PrimeiraParcela, null)];
        }

        /// <summary>
        /// Flurl serves queued responses in call order: the first answers the session login with a
        /// session id and timeout, the second gives the update an empty JSON body.
        /// </summary>
        private void ConfigurarServiceLayer(HttpTest requisicoesSimuladas)
        {
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            requisicoesSimuladas.RespondWithJson(new { });
            ConfigurarConexaoComAServiceLayer();
        }

        private void ConfigurarServiceLayerQueRecusaAAtualizacao(HttpTest requisicoesSimuladas)
        {
            requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
            // The update gets a plain text body with status 500 instead of a success response, so
            // that call fails.
            requisicoesSimuladas.RespondWith(MensagemDeErroDaServiceLayer, StatusDeErroDaServiceLayer);
            ConfigurarConexaoComAServiceLayer();
        }

        /// <summary>
        /// Every call to ObterServiceLayer, whatever connection argument it receives, returns this
        /// one SLConnection; the mock is shared through the fixture, so each HTTP test sets it
        /// again.
        /// </summary>
        private void ConfigurarConexaoComAServiceLayer()
        {
            Mock.Get(_serviceLayerApi).Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                .Returns(new SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));
        }

        /// <summary>
        /// Takes the last request whose path contains the invoices resource, which skips the
        /// earlier login call; Last throws if no such request was made, and GetProperty throws if
        /// the installment array is missing.
        /// </summary>
        private static JsonElement ObterParcelaEnviada(HttpTest requisicoesSimuladas)
        {
            var chamada = requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.Contains(RecursoDeNotasFiscais));
            var documentoEnviado = JsonDocument.Parse(chamada.RequestBody).RootElement;
            var parcelasEnviadas = documentoEnviado.GetProperty(CampoDasParcelasDoDocumento);
            return parcelasEnviadas[PrimeiraParcelaEnviada];
        }

        /// <summary>
        /// Points the local company at the add-on database; the query must fail, and its message
        /// must name the invoice installment table, which shows that table was queried.
        /// </summary>
        [Xunit.Fact]
        public void Deve_estourar_ao_consultar_as_parcelas_em_um_banco_de_dados_sem_as_tabelas_do_sap()
        {
            //prepara
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada);

            //executa
            var excecao = Xunit.Record.Exception(() => _todasAsParcelasDosDocumentosDoSapSl.ObterTodasPor(empresaLocal, new[] { idDoDocumento }));

            //valida
            Assert.NotNull(excecao);
            Assert.Contains(TabelaDeParcelaDaNotaFiscalDeEntrada, excecao.Message);
        }

        /// <summary>
        /// Ids for document 500 of the invoice type and document 502 of the credit note type, in
        /// that order.
        /// </summary>
        private IdDoDocumento[] ObterIdsDosDoisTiposDeDocumento()
        {
            return [DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaFiscalDeEntrada,
                DocEntryDaNotaFiscalDeEntrada),
                DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(ObjetoDaNotaDeCreditoDeCompra,
                DocEntryDaNotaDeCreditoDeCompra)];
        }

        /// <summary>
        /// Deletes rows left by earlier tests so the asserted counts are exact. Installments are
        /// cleared before documents, and documents are inserted before installments, so no
        /// installment row is ever left without its document.
        /// </summary>
        private void SemearAsParcelasDaNotaFiscalDeEntrada()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaFiscalDeEntrada);
            _banco.LimparTabelaComDelete(TabelaDaNotaFiscalDeEntrada);

            // Two documents are inserted: 500, which the tests query, and 501, which only has to
            // be filtered out.
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(DocEntryDaNotaFiscalDeEntrada, ObjetoDaNotaFiscalDeEntrada));
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(DocEntryDeOutraNotaFiscalDeEntrada, ObjetoDaNotaFiscalDeEntrada));
            // Three installments of document 500 (open, fully paid, closed), followed by one
            // belonging to another document.
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaEmAberto());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaTotalmentePaga());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaFechada());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaDeOutroDocumento());
        }

        /// <summary>
        /// Same clear-then-insert order as the invoice seeding, for one credit note document, 502,
        /// with a single installment.
        /// </summary>
        private void SemearAParcelaDaNotaDeCreditoDeCompra()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaDeCreditoDeCompra);
            _banco.LimparTabelaComDelete(TabelaDaNotaDeCreditoDeCompra);

            _banco.Inserir(TabelaDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(DocEntryDaNotaDeCreditoDeCompra, ObjetoDaNotaDeCreditoDeCompra));
            _banco.Inserir(TabelaDeParcelaDaNotaDeCreditoDeCompra, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaDaNotaDeCreditoDeCompra());
        }

        /// <summary>
        /// Compares field by field, so a property added to ParcelaDoDocumentoDoSap is not checked
        /// until a line for it is added here.
        /// </summary>
        private void ValidarParcelaDoDocumentoDoSap(ParcelaDoDocumentoDoSap objetoEsperado, ParcelaDoDocumentoDoSap objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.DocEntry, objetoDoBanco.DocEntry);
            Assert.Equal(objetoEsperado.ObjType, objetoDoBanco.ObjType);
            Assert.Equal(objetoEsperado.InstlmntID, objetoDoBanco.InstlmntID);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.DocStatusEnum, objetoDoBanco.DocStatusEnum);
            Assert.Equal(objetoEsperado.DueDate, objetoDoBanco.DueDate);
            Assert.Equal(objetoEsperado.InstPrcnt, objetoDoBanco.InstPrcnt);
            Assert.Equal(objetoEsperado.InsTotal, objetoDoBanco.InsTotal);
            Assert.Equal(objetoEsperado.Paid, objetoDoBanco.Paid);
            Assert.Equal(objetoEsperado.PaidToDate, objetoDoBanco.PaidToDate);
            Assert.Equal(objetoEsperado.WTSum, objetoDoBanco.WTSum);
            Assert.Equal(objetoEsperado.InsTotalFC, objetoDoBanco.InsTotalFC);
            Assert.Equal(objetoEsperado.PaidFC, objetoDoBanco.PaidFC);
            Assert.Equal(objetoEsperado.GerarBoleto, objetoDoBanco.GerarBoleto);
            Assert.Equal(objetoEsperado.EhGerarBoleto, objetoDoBanco.EhGerarBoleto);
            Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
            Assert.Equal(objetoEsperado.ParcelamentoCartao, objetoDoBanco.ParcelamentoCartao);
            Assert.Equal(objetoEsperado.InformacaoCobranca, objetoDoBanco.InformacaoCobranca);
        }
    }
}
