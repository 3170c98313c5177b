/*
 * Integration tests for the repository that reads installment rows of SAP purchase documents and
 * updates their due dates. The constructor runs all migrations and resolves real services from the
 * fixture's provider. Read tests seed the header and installment tables through the helper
 * methods, then call the repository's query methods and compare results field by field. Due-date
 * tests instead build their own repository around a simulated DI API document and inspect what
 * that simulation recorded, so they need no seeded rows.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos
{
    /// <summary>
    /// xUnit never runs test classes of one collection in parallel, and every seeding helper
    /// deletes and rewrites shared tables, so this grouping keeps other classes in the collection
    /// from seeing half-seeded data.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsParcelasDosDocumentosDoSap
    {
        /// <summary>
        /// Repository resolved from the container and used by all read tests; the due-date tests
        /// use a separate instance built by ObterRepositorioComODiApiSimulado.
        /// </summary>
        private readonly TodasAsParcelasDosDocumentosDoSap _todasAsParcelasDosDocumentosDoSap;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Database name from the connection string's CompanyDb; it feeds ObterEmpresaLocal and is
        /// passed directly to ObterPorComCampoDeUsuario, which takes no EmpresaLocal.
        /// </summary>
        private readonly string _bancoDeDadosDaEmpresa;
        /// <summary>
        /// Together with the next three fields, these are only read by
        /// ObterRepositorioComODiApiSimulado, which passes them in the repository constructor's
        /// parameter order.
        /// </summary>
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly MapeamentoCache _mapeamentoCache;

        /// <summary>
        /// Document header tables; the seeding helpers clear and fill them together with the
        /// installment tables below.
        /// </summary>
        private const string TabelaDaNotaFiscalDeEntrada = "OPCH";
        private const string TabelaDaNotaDeCreditoDeCompra = "ORPC";
        private const string TabelaDeParcelaDaNotaFiscalDeEntrada = "PCH6";
        private const string TabelaDeParcelaDaNotaDeCreditoDeCompra = "RPC6";

        private const int QuantidadeDeParcelasDaNotaFiscalDeEntrada = 3; // Parcela 1, 2 e 3 do documento 500
        private const int QuantidadeDeParcelasDosDoisTiposDeDocumento = 4; // Parcela 1, 2 e 3 do documento 500 e a parcela da nota de crédito

        private const int QuantidadeDeParcelasDosDoisTiposDeDocumentoNaMesmaParcela = 2; // Apenas os DocEntry 500 e 502 com InstlmntID 1
        private const int UmaLinhaDeDiferencaDaParcela = 1;
        /// <summary>
        /// Number of updates the simulated document must record when one installment's due date
        /// changes.
        /// </summary>
        private const int UmaUnicaAtualizacaoNoSap = 1;

        /// <summary>
        /// Named flags so calls read as intent: the first pair configures whether the simulated
        /// document finds the DocEntry, the second pair is the third argument of
        /// AtualizarVencimentoDasParcelas.
        /// </summary>
        private const bool DocumentoEncontradoNoSap = true;
        private const bool DocumentoNaoEncontradoNoSap = false;
        private const bool RetornarDocumentoComErros = true;
        private const bool NaoRetornarDocumentoComErros = false;

        /// <summary>
        /// Checked with Assert.Contains, a substring match, so the thrown message may carry more
        /// text around it.
        /// </summary>
        private const string MensagemDeDocumentoNaoEncontradoNoSap = "não encontrado no sap";

        /// <summary>
        /// xUnit creates a new instance for each test method, so migrations run and services are
        /// resolved again before every test.
        /// </summary>
        public TesteTodasAsParcelasDosDocumentosDoSap(TesteFixture fixture)
        {
            // Migrations run first so the tables seeded and queried below exist.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            // Resolved by its concrete class, so the container must register
            // TodasAsParcelasDosDocumentosDoSap under its own type.
            _todasAsParcelasDosDocumentosDoSap = fixture.Provider.GetRequiredService<TodasAsParcelasDosDocumentosDoSap>()
                ?? throw new Exception("Serviço TodasAsParcelasDosDocumentosDoSap não encontrados");

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

            _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;

            _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();

            _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();

            _todasAsTemplateDeString = fixture.Provider.GetRequiredService<ITodasAsTemplateDeString>();

            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
        }

        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_todas_as_parcelas_sem_informar_id_de_documento()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // No tables are seeded; the contract checked is a non-null empty list when no document
            // id is given.
            IdDoDocumento[] idsDosDocumentos = Array.Empty<IdDoDocumento>();

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterTodasPor(empresaLocal, idsDosDocumentos);

            //Validar
            Assert.NotNull(resultado);
            Assert.Empty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_apenas_as_parcelas_do_documento_informado()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            // Expected objects come from the same test-data class that supplies the seeded column
            // values, so both sides describe the same rows.
            ParcelaDoDocumentoDoSap parcelaTotalmentePagaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            ParcelaDoDocumentoDoSap parcelaFechadaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaFechadaEsperada();
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Seeds documents 500 and 501 and four installment rows; filtering on document 500
            // must leave exactly the three rows of that document.
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500);

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterTodasPor(empresaLocal, [idDoDocumento]);

            //Validar
            Assert.Equal(QuantidadeDeParcelasDaNotaFiscalDeEntrada, resultado.Count);
            // Matching by InstlmntID alone is enough here because every returned row belongs to
            // document 500; First throws if the row is missing, which fails the test.
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, resultado.First(x => x.InstlmntID == parcelaEmAbertoEsperada.InstlmntID));
            ValidarParcelaDoDocumentoDoSap(parcelaTotalmentePagaEsperada, resultado.First(x => x.InstlmntID == parcelaTotalmentePagaEsperada.InstlmntID));
            ValidarParcelaDoDocumentoDoSap(parcelaFechadaEsperada, resultado.First(x => x.InstlmntID == parcelaFechadaEsperada.InstlmntID));
        }

        [Fact]
        public void Deve_ser_possivel_obter_as_parcelas_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            ParcelaDoDocumentoDoSap parcelaDaNotaDeCreditoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaDaNotaDeCreditoDeCompraEsperada();
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Each seeder clears only its own two tables, so calling both leaves rows from both
            // document types in place.
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            IdDoDocumento[] idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento();

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterTodasPor(empresaLocal, idsDosDocumentos);

            //Validar
            Assert.Equal(QuantidadeDeParcelasDosDoisTiposDeDocumento, resultado.Count);
            // DocEntry and InstlmntID are both matched because documents 500 and 502 each have an
            // installment 1.
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, resultado.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry && x.InstlmntID == parcelaEmAbertoEsperada.InstlmntID));
            // The credit note has a single installment, so its DocEntry identifies the row.
            ValidarParcelaDoDocumentoDoSap(parcelaDaNotaDeCreditoEsperada, resultado.First(x => x.DocEntry == parcelaDaNotaDeCreditoEsperada.DocEntry));
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_uma_parcela_sem_informar_id_de_documento()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Even with installment 1 requested, an empty id array must give null rather than an
            // exception.
            IdDoDocumento[] idsDosDocumentos = Array.Empty<IdDoDocumento>();

            //Executar
            ParcelaDoDocumentoDoSap? resultado = _todasAsParcelasDosDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos, 1);

            //Validar
            Assert.Null(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_a_parcela_pelo_numero_da_parcela()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento[] idsDosDocumentos = [DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500)];

            //Executar
            ParcelaDoDocumentoDoSap? resultado = _todasAsParcelasDosDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos, 2);

            //Validar
            Assert.NotNull(resultado);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, resultado);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_uma_parcela_inexistente()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Document 500 has only installments 1 to 3, so asking for installment 9 must return
            // null, not throw.
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento[] idsDosDocumentos = [DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500)];

            //Executar
            ParcelaDoDocumentoDoSap? resultado = _todasAsParcelasDosDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos, 9);

            //Validar
            Assert.Null(resultado);
        }

        /// <summary>
        /// Requests one user-defined field by name; the result carries it in CamposDeUsuario keyed
        /// by that same name.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_a_parcela_com_o_campo_de_usuario_solicitado()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500);

            //Executar
            var resultado = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(
                empresaLocal,
                idDoDocumento,
                1,
                "U_IB_FormaPgto");

            //Validar
            Assert.NotNull(resultado);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, resultado);
            // The dictionary indexer throws if the key is absent, so this line also proves the
            // requested field was loaded; "BOLETO" comes from the seeded open installment.
            Assert.Equal("BOLETO", resultado.CamposDeUsuario["U_IB_FormaPgto"]);
        }

        /// <summary>
        /// Installment 2 is fully paid and must count as paid or closed.
        /// </summary>
        [Fact]
        public void Deve_indicar_que_a_parcela_totalmente_paga_esta_paga_ou_fechada()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500);

            //Executar
            bool estaFechada = _todasAsParcelasDosDocumentosDoSap.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento, 2);

            //Validar
            Assert.True(estaFechada);
        }

        /// <summary>
        /// Installment 3 is closed and must count as paid or closed, even though it is a different
        /// state from installment 2.
        /// </summary>
        [Fact]
        public void Deve_indicar_que_a_parcela_fechada_esta_paga_ou_fechada()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500);

            //Executar
            bool estaFechada = _todasAsParcelasDosDocumentosDoSap.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento, 3);

            //Validar
            Assert.True(estaFechada);
        }

        /// <summary>
        /// Installment 1 is expected to be false, matching the test name's open, partially paid
        /// installment.
        /// </summary>
        [Fact]
        public void Deve_indicar_que_a_parcela_em_aberto_e_parcialmente_paga_nao_esta_paga_nem_fechada()
        {
            //Preparar
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500);

            //Executar
            bool estaFechada = _todasAsParcelasDosDocumentosDoSap.EhParcelaPagaOuFechada(empresaLocal, idDoDocumento, 1);

            //Validar
            Assert.False(estaFechada);
        }

        /// <summary>
        /// This overload takes lists of document ids and installment numbers plus field names and a
        /// database name, with no EmpresaLocal.
        /// </summary>
        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_parcelas_com_campo_de_usuario_sem_informar_id_de_documento()
        {
            //Preparar
            List<IdDoDocumento> idsDosDocumentos = new List<IdDoDocumento>();
            // An installment number without any document id must still yield an empty list.
            List<int> instlmntIDs = new List<int> { 1 };

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterPorComCampoDeUsuario(idsDosDocumentos, instlmntIDs, ["U_IB_FormaPgto"], _bancoDeDadosDaEmpresa);

            //Validar
            Assert.NotNull(resultado);
            Assert.Empty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_as_parcelas_com_campo_de_usuario_dos_dois_tipos_de_documento()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEmAbertoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            ParcelaDoDocumentoDoSap parcelaDaNotaDeCreditoEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaDaNotaDeCreditoDeCompraEsperada();
            // No EmpresaLocal is built here; the database is passed as the last argument instead.
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            List<IdDoDocumento> idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento().ToList();
            // The installment filter applies across every listed document, so installments 2 and 3
            // of document 500 drop out.
            List<int> instlmntIDs = new List<int> { 1 };

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterPorComCampoDeUsuario(idsDosDocumentos, instlmntIDs, ["U_IB_FormaPgto"], _bancoDeDadosDaEmpresa);

            //Validar
            Assert.Equal(QuantidadeDeParcelasDosDoisTiposDeDocumentoNaMesmaParcela, resultado.Count);
            ValidarParcelaDoDocumentoDoSap(parcelaEmAbertoEsperada, resultado.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry));
            ValidarParcelaDoDocumentoDoSap(parcelaDaNotaDeCreditoEsperada, resultado.First(x => x.DocEntry == parcelaDaNotaDeCreditoEsperada.DocEntry));
            // Only the invoice installment's field value is checked, since only the invoice's open
            // installment row is expected to hold "BOLETO".
            Assert.Equal("BOLETO", resultado.First(x => x.DocEntry == parcelaEmAbertoEsperada.DocEntry).CamposDeUsuario["U_IB_FormaPgto"]);
        }

        /// <summary>
        /// With both documents listed and installment 2 requested, only document 500 has such an
        /// installment, so the result must be its fully paid row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_a_parcela_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaTotalmentePagaEsperada();
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearAsParcelasDaNotaFiscalDeEntrada();
            SemearAParcelaDaNotaDeCreditoDeCompra();
            IdDoDocumento[] idsDosDocumentos = ObterIdsDosDoisTiposDeDocumento();

            //Executar
            ParcelaDoDocumentoDoSap? resultado = _todasAsParcelasDosDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos, 2);

            //Validar
            Assert.NotNull(resultado);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, resultado);
        }

        /// <summary>
        /// Passing null as the database name must make the repository use the connected company's
        /// database, where the invoice rows were seeded.
        /// </summary>
        [Fact]
        public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_as_parcelas_com_campo_de_usuario_sem_informar_o_banco()
        {
            //Preparar
            ParcelaDoDocumentoDoSap parcelaEsperada = DadosDeParcelaDoDocumentoDoSapParaTeste.ObterParcelaEmAbertoEsperada();
            SemearAsParcelasDaNotaFiscalDeEntrada();
            // Document 500 with installment 1 gives exactly one row, hence Assert.Single below.
            List<IdDoDocumento> idsDosDocumentos = new List<IdDoDocumento> { DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500) };
            List<int> instlmntIDs = new List<int> { 1 };

            //Executar
            List<ParcelaDoDocumentoDoSap> resultado = _todasAsParcelasDosDocumentosDoSap.ObterPorComCampoDeUsuario(idsDosDocumentos, instlmntIDs, ["U_IB_FormaPgto"], null);

            //Validar
            Assert.Single(resultado);
            ValidarParcelaDoDocumentoDoSap(parcelaEsperada, resultado.First());
        }

        [Fact]
        public void Deve_atualizar_o_vencimento_da_parcela_no_sap()
        {
            //Preparar
            DocumentoDoSapNoDiApiParaTeste documentoDoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoEncontradoNoSap);
            TodasAsParcelasDosDocumentosDoSap repositorio = ObterRepositorioComODiApiSimulado(documentoDoSap);
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // One installment, installment 1 of invoice 500, whose new due date is checked against
            // what the simulation received.
            List<DocumentoOuParcela> parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();

            //Executar
            List<DocumentoOuParcela> resultado = repositorio.AtualizarVencimentoDasParcelas(empresaLocal, parcelasParaAtualizar, NaoRetornarDocumentoComErros);

            //Validar
            Assert.Empty(resultado);
            Assert.Equal(500, documentoDoSap.DocumentoBuscado);
            Assert.Equal(0, documentoDoSap.LinhaSelecionada);
            Assert.Equal(parcelasParaAtualizar.First().VencimentoDaParcela, documentoDoSap.VencimentoAtribuido);
            Assert.Equal(UmaUnicaAtualizacaoNoSap, documentoDoSap.QuantidadeDeAtualizacoes);
        }

        [Fact]
        public void Deve_lancar_excecao_ao_atualizar_o_vencimento_de_um_documento_que_nao_existe_no_sap()
        {
            //Preparar
            DocumentoDoSapNoDiApiParaTeste documentoDoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoNaoEncontradoNoSap);
            TodasAsParcelasDosDocumentosDoSap repositorio = ObterRepositorioComODiApiSimulado(documentoDoSap);
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            List<DocumentoOuParcela> parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();

            //Executar
            Exception excecao = Record.Exception(() => repositorio.AtualizarVencimentoDasParcelas(empresaLocal, parcelasParaAtualizar, NaoRetornarDocumentoComErros));

            //Validar
            Assert.NotNull(excecao);
            Assert.Contains(MensagemDeDocumentoNaoEncontradoNoSap, excecao.Message);
        }

        [Fact]
        public void Deve_devolver_a_parcela_com_o_log_do_erro_quando_o_sap_recusa_a_atualizacao_do_vencimento()
        {
            //Preparar
            DocumentoDoSapNoDiApiParaTeste documentoDoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoEncontradoNoSap, -1);
            TodasAsParcelasDosDocumentosDoSap repositorio = ObterRepositorioComODiApiSimulado(documentoDoSap);
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            List<DocumentoOuParcela> parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();

            //Executar
            List<DocumentoOuParcela> resultado = repositorio.AtualizarVencimentoDasParcelas(empresaLocal, parcelasParaAtualizar, RetornarDocumentoComErros);

            //Validar
            Assert.Single(resultado);
            // DocumentoId holds the DocEntry of the refused document, 500.
            Assert.Equal(500, resultado.First().DocumentoId);
            Assert.Contains("Documento bloqueado pelo SAP", resultado.First().LogErros);
        }

        [Fact]
        public void Deve_propagar_a_excecao_quando_o_sap_recusa_a_atualizacao_do_vencimento_e_nao_deve_retornar_os_erros()
        {
            //Preparar
            DocumentoDoSapNoDiApiParaTeste documentoDoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoEncontradoNoSap, -1);
            TodasAsParcelasDosDocumentosDoSap repositorio = ObterRepositorioComODiApiSimulado(documentoDoSap);
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            List<DocumentoOuParcela> parcelasParaAtualizar = ObterParcelasParaAtualizarVencimento();

            //Executar
            Exception excecao = Record.Exception(() => repositorio.AtualizarVencimentoDasParcelas(empresaLocal, parcelasParaAtualizar, NaoRetornarDocumentoComErros));

            //Validar
            Assert.NotNull(excecao);
            Assert.Contains("Documento bloqueado pelo SAP", excecao.Message);
        }

        private List<DocumentoOuParcela> ObterParcelasParaAtualizarVencimento() => new List<DocumentoOuParcela>
        {
            DadosDeDocumentoOuParcelaParaTeste.ObterParcelaParaAtualizarVencimento(
                (int)DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada,
                500,
                1)
        };

        /// <summary>
        /// Passes the simulation's ControleDeTransacao in place of the container's, so DI API calls
        /// go to the simulated document while the other dependencies are the real resolved
        /// services.
        /// </summary>
        private TodasAsParcelasDosDocumentosDoSap ObterRepositorioComODiApiSimulado(DocumentoDoSapNoDiApiParaTeste documentoDoSap) =>
            new TodasAsParcelasDosDocumentosDoSap(documentoDoSap.ControleDeTransacao, _empresaDoSapConectada, _usuarioConectado, _todasAsTemplateDeString, _mapeamentoCache);

        /// <summary>
        /// Invoice 500 and credit note 502, the same DocEntry values the two seeding helpers
        /// insert.
        /// </summary>
        private IdDoDocumento[] ObterIdsDosDoisTiposDeDocumento() =>
        [
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada, 500),
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(DadosDeIdDoDocumentoParaTeste.TipoDaNotaDeCreditoDeCompra, 502)
        ];

        /// <summary>
        /// Clears the installment table before its header table and inserts headers before
        /// installments, so no installment row ever refers to a missing header.
        /// </summary>
        private void SemearAsParcelasDaNotaFiscalDeEntrada()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaFiscalDeEntrada);
            _banco.LimparTabelaComDelete(TabelaDaNotaFiscalDeEntrada);

            // Document 500 is the one every read test queries; 501 exists only to prove the filter
            // excludes it.
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(500, (int)DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada));
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(501, (int)DadosDeIdDoDocumentoParaTeste.TipoDaNotaFiscalDeEntrada)); // Não deve retornar esse documento

            // Open, fully paid and closed installments of document 500, which the tests address as
            // installments 1, 2 and 3.
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaEmAberto());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaTotalmentePaga());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaFechada());
            _banco.Inserir(TabelaDeParcelaDaNotaFiscalDeEntrada, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaDeOutroDocumento()); //Não deve retornar esse documento
        }

        /// <summary>
        /// Touches only the credit-note tables, so the invoice seeder's rows are untouched when
        /// both run.
        /// </summary>
        private void SemearAParcelaDaNotaDeCreditoDeCompra()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaDeCreditoDeCompra);
            _banco.LimparTabelaComDelete(TabelaDaNotaDeCreditoDeCompra);

            _banco.Inserir(TabelaDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaParcela(502, (int)DadosDeIdDoDocumentoParaTeste.TipoDaNotaDeCreditoDeCompra));

            // The credit note's single installment, matched by DocEntry 502 in the tests.
            _banco.Inserir(TabelaDeParcelaDaNotaDeCreditoDeCompra, DadosDeParcelaDoDocumentoDoSapParaTeste.ObterColunasDaParcelaDaNotaDeCreditoDeCompra());
        }

        /// <summary>
        /// Compares keys, status, due date, amounts in local and foreign currency, and the boleto
        /// and payment fields; CamposDeUsuario is not compared, so tests that need it assert it
        /// separately. Assert.Equal stops at the first field that differs.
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
