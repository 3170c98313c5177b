using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos
{
    /// <summary>
    /// Test classes in the same named xUnit collection never run in parallel with each other. This
    /// matters because this class deletes and refills shared tables that other repository and
    /// migration tests also use.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsDocumentosDoSap
    {
        /// <summary>
        /// The repository under test, resolved from the fixture's container with its real
        /// dependencies. It serves every test except the DI API ones, which build their own
        /// instance.
        /// </summary>
        private readonly TodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        /// <summary>
        /// Raw access to the test database. Tests use it to clear tables, insert seed rows and read
        /// rows back after an update, bypassing the repository.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// The company database name taken from the configured connection string. Most tests pass
        /// it to DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal so the repository queries the same
        /// database the seeds were written to.
        /// </summary>
        private readonly string _bancoDeDadosDaEmpresa;
        /// <summary>
        /// These resolved dependencies are only kept so ObterRepositorioComODiApiSimulado can build
        /// a second repository. That repository reuses all of them and swaps in only the
        /// transaction control.
        /// </summary>
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly MapeamentoCache _mapeamentoCache;
        /// <summary>
        /// Tables the seeding helpers clear and refill. Header tables receive inserted rows. The
        /// installment tables are only emptied, never filled.
        /// </summary>
        private const string TabelaDaNotaFiscalDeEntrada = "OPCH";
        private const string TabelaDaNotaDeCreditoDeCompra = "ORPC";
        private const string TabelaDeParcelaDaNotaFiscalDeEntrada = "PCH6";
        private const string TabelaDeParcelaDaNotaDeCreditoDeCompra = "RPC6";
        /// <summary>
        /// Expected row counts. Three purchase-invoice rows are seeded (open, closed, cancelled),
        /// and the credit note adds a fourth. Skipping one of the three through the paging filter
        /// leaves two.
        /// </summary>
        private const int QuantidadeDeDocumentosDaNotaFiscalDeEntrada = 3;
        private const int QuantidadeDeDocumentosDosDoisTiposDeDocumento = 4;
        private const int QuantidadeDeDocumentosAposPaginarOPrimeiro = 2;
        private const int LimiteDeUmUnicoDocumento = 1;
        private const int TotalDeDocumentosJaPaginados = 1;
        /// <summary>
        /// Expected values written over the seeded expected document before an update test compares
        /// it with the table. The flags become 1, and the counters grow by one.
        /// </summary>
        private const int DanfeImpresso = 1;
        private const int BoletoSalvo = 1;
        private const int BoletoGeradoPeloServico = 1;
        private const int UmaImpressaoAdicionalDaNfe = 1;
        private const int UmaTentativaAdicionalDeGeracaoDeBoleto = 1;
        /// <summary>
        /// Passed as the first argument of ObterFiltroPorStatus to choose between non-cancelled and
        /// cancelled rows, alongside the status code list.
        /// </summary>
        private const bool DocumentoNaoCancelado = false;
        private const bool DocumentoCancelado = true;
        /// <summary>
        /// Expected values of QuantidadeDeAtualizacoes on the simulated DI API document. A found
        /// document is updated once; a missing one is not updated at all.
        /// </summary>
        private const int UmaUnicaAtualizacaoNoSap = 1;
        private const int NenhumaAtualizacaoNoSap = 0;
        private const bool DocumentoEncontradoNoSap = true;
        private const bool DocumentoNaoEncontradoNoSap = false;
        /// <summary>
        /// Text the repository's exception must contain when filters reach ObterPor without a
        /// document-type filter. Assert.Contains allows extra text around it.
        /// </summary>
        private const string MensagemDeTipoDeDocumentoNaoInformado = "Tipos de Documentos não informados!";

        /// <summary>
        /// xUnit creates a new instance of this class for every test, so this constructor,
        /// including the migration run, executes before each test method.
        /// </summary>
        public TesteTodosOsDocumentosDoSap(TesteFixture fixture)
        {
            // Migrations run before anything else, so the document tables exist before the seeding
            // helpers delete from them and insert into them.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _todosOsDocumentosDoSap = fixture.Provider.GetRequiredService<TodosOsDocumentosDoSap>() ?? throw new Exception("Serviço TodosOsDocumentosDoSap não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Only the company database name of the connection string is kept. The local company
            // built from it decides which database the repository reads.
            _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
            _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
            _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
            _todasAsTemplateDeString = fixture.Provider.GetRequiredService<ITodasAsTemplateDeString>();
            _tiposDeConexaoComBancoDeDados = fixture.Provider.GetRequiredService<ITiposDeConexaoComBancoDeDados>();
            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
        }

        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_documentos_sem_informar_id_de_documento()
        {
            // No rows are seeded, because an empty id array is expected to short-circuit to an
            // empty, non-null list. Any data left in the table must therefore not leak into the
            // result.
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

            // The id-array overload of ObterPor, distinct from the filter overload used in later
            // tests.
            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, new IdDoDocumento[] { });

            Assert.NotNull(resultado);
            Assert.Empty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_apenas_o_documento_informado()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Three rows exist after seeding, but only id 700 of type 18 is requested.
            // Assert.Single then shows the repository restricts the read to the given ids.
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idDoDocumento = ObterIdDoDocumentoEmAberto();

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, new[] { idDoDocumento });

            Assert.Single(resultado);
            // Only the projected fields are compared, because ObterPor returns the projection and
            // not every table column.
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_de_dois_tipos_unindo_as_duas_tabelas()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Both tables are seeded, and the four ids span types 18 and 19. The result is
            // expected to merge rows from both tables into one list.
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            SemearODocumentoDaNotaDeCreditoDeCompra();
            var idsDosDocumentos = ObterIdsDeTodosOsDocumentosSemeados();

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos);

            Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, resultado.Count);
            // Documents are located by DocumentoId rather than by position, because the test does
            // not fix the order of the merged result.
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
            ValidarDocumentoDoSapProjetado(documentoDaNotaDeCreditoEsperado, resultado.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_lancar_excecao_ao_obter_documentos_por_filtro_sem_informar_o_tipo_de_documento()
        {
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // Only a document-number filter is given, with no type filter. The repository cannot
            // choose a table, so ObterPor is expected to throw.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorNumeroDocumento(1001)
            };

            // Record.Exception captures the thrown exception instead of failing the test, so its
            // message can be checked. It yields null if nothing is thrown, which the next assert
            // rejects.
            var resultado = Record.Exception(() => _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros));

            Assert.NotNull(resultado);
            Assert.Contains(MensagemDeTipoDeDocumentoNaoInformado, resultado.Message);
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_tipo_e_de_status()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Type 18 selects the purchase-invoice table, and the status filter asks for
            // non-cancelled rows with code "O". Of the three seeded rows, only the open one is
            // expected to pass both conditions.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorStatus(DocumentoNaoCancelado, new[] { "O" })
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_numero_do_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Number 1002 is expected to match only the closed document. The type filter is still
            // required even though the number alone narrows the result.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorNumeroDocumento(1002)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_codigo_do_parceiro()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Partner code F0002 is expected to belong only to the cancelled seeded row, so one
            // document comes back.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorParceiroCodigo("F0002")
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_ids_de_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Id 701 is the closed document, the same id ObterIdDoDocumento(18, 701) uses in the
            // single-document tests below.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorDocumentoIds(new [] { 701 })
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_limitar_a_quantidade_de_documentos_retornados_pelo_filtro_de_limite_de_linha()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Ordering ascending by document date and keeping one row returns the earliest
            // document. The seeds make that the open one.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.CrescenteDaDataDoDocumento),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ordenar_os_documentos_pela_data_do_documento_de_forma_decrescente()
        {
            var documentoEsperadoDoCancelado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var documentoEsperadoDoEmAberto = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Descending order must put the cancelled document first and the open one last. With
            // the ascending tests, this shows the seeded dates run open, closed, cancelled from
            // oldest to newest.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.DecrescenteDaDataDoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDaNotaFiscalDeEntrada, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoCancelado, resultado.First());
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoEmAberto, resultado.Last());
        }

        [Fact]
        public void Deve_ignorar_os_documentos_ja_paginados_pelo_filtro_de_total_paginados()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Ascending order with one row already paged skips the oldest, open document. That
            // leaves two rows starting with the closed one, as
            // QuantidadeDeDocumentosAposPaginarOPrimeiro expects.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.CrescenteDaDataDoDocumento),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTotalPaginados(TotalDeDocumentosJaPaginados)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosAposPaginarOPrimeiro, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_documento_com_o_campo_de_usuario_solicitado()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idDoDocumento = ObterIdDoDocumentoEmAberto();

            // The single-id overload of ObterComCampoDeUsuario reads the standard projection plus
            // the named user fields. Those fields come back in CamposDeUsuario keyed by the same
            // field name.
            var resultado = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, new[] { "U_TX_NDfe" });

            Assert.NotNull(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado);
            // The explicit object type argument compares the string with the dictionary value as
            // objects. The expected value is the one stored in the seeded open row's U_TX_NDfe
            // column.
            Assert.Equal<object>("NFE-0001", resultado.CamposDeUsuario["U_TX_NDfe"]);
        }

        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_documentos_com_campo_de_usuario_sem_informar_id_de_documento()
        {
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            // An empty id list must give an empty, non-null result from the list overload, with no
            // seeding needed.
            var idsDosDocumentos = new List<IdDoDocumento>();

            var resultado = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idsDosDocumentos, new[] { "U_TX_NDfe" });

            Assert.NotNull(resultado);
            Assert.Empty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_com_campo_de_usuario_dos_dois_tipos_de_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            SemearODocumentoDaNotaDeCreditoDeCompra();
            // ToList is needed because this overload of ObterComCampoDeUsuario is called with a
            // list, as in the empty-list test above.
            var idsDosDocumentos = ObterIdsDeTodosOsDocumentosSemeados().ToList();

            var resultado = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idsDosDocumentos, new[] { "U_TX_NDfe" });

            Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
            ValidarDocumentoDoSapProjetado(documentoDaNotaDeCreditoEsperado, resultado.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
            // Only the open document's user field is checked. The other three rows only need their
            // projected columns to match.
            Assert.Equal<object>("NFE-0001", resultado.First(x => x.DocumentoId == documentoEsperado.DocumentoId).CamposDeUsuario["U_TX_NDfe"]);
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_documento_pelo_id_do_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Type 18, id 701 is the closed document. This ObterPor overload takes one id and
            // returns a single document instead of a list.
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 701);

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, idDoDocumento);

            Assert.NotNull(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado);
        }

        [Fact]
        public void Deve_indicar_que_o_documento_fechado_esta_fechado()
        {
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 701);

            // EhDocumentoFechado on the closed row (701) must return true. The next test checks
            // that the open row (700) returns false.
            var resultado = _todosOsDocumentosDoSap.EhDocumentoFechado(empresaLocal, idDoDocumento);

            Assert.True(resultado);
        }

        [Fact]
        public void Deve_indicar_que_o_documento_em_aberto_nao_esta_fechado()
        {
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idDoDocumento = ObterIdDoDocumentoEmAberto();

            var resultado = _todosOsDocumentosDoSap.EhDocumentoFechado(empresaLocal, idDoDocumento);

            Assert.False(resultado);
        }

        [Fact]
        public void Deve_marcar_o_documento_como_danfe_impresso_e_incrementar_o_numero_de_impressoes()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            // The expected document starts from the seeded open row and gets the two changes
            // AtualizarComoDanfeImpresso must make. The printed flag becomes 1, and the print
            // counter rises by one from its seeded value.
            documentoEsperado.DanfeImpresso = DanfeImpresso;
            documentoEsperado.NrImpressaoNfeNfse += UmaImpressaoAdicionalDaNfe;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idDoDocumento = ObterIdDoDocumentoEmAberto();

            _todosOsDocumentosDoSap.AtualizarComoDanfeImpresso(empresaLocal, idDoDocumento);

            // The row is read straight from the table, not through the repository.
            // ValidarDocumentoDoSap then also checks columns outside the projection, so any column
            // the update should not touch must keep its seeded value.
            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_marcar_o_documento_como_boleto_salvo_no_disco()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            // Only BoletoSalvo is expected to change. The danfe flag and print counter stay as
            // seeded, which sets this test apart from the batch danfe test below.
            documentoEsperado.BoletoSalvo = BoletoSalvo;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumentoEmAberto() };

            _todosOsDocumentosDoSap.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal, idsDosDocumentos);

            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_marcar_o_documento_como_danfe_impresso_em_lote()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            // The batch danfe update is expected to set both the danfe-printed and boleto-saved
            // flags and to add one print. That is more than the single-document
            // AtualizarComoDanfeImpresso does.
            documentoEsperado.DanfeImpresso = DanfeImpresso;
            documentoEsperado.BoletoSalvo = BoletoSalvo;
            documentoEsperado.NrImpressaoNfeNfse += UmaImpressaoAdicionalDaNfe;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumentoEmAberto() };

            _todosOsDocumentosDoSap.AtualizarComoDanfeImpressoEmLote(empresaLocal, idsDosDocumentos);

            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_atualizar_os_status_de_boleto_danfe_e_xml_do_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            // The boleto columns are expected to hold the raw value 2 in both StatusBoleto and
            // StatusBoletoServico. The danfe and xml statuses are set through their enum
            // properties.
            documentoEsperado.StatusBoleto = 2;
            documentoEsperado.StatusBoletoServico = 2;
            documentoEsperado.StatusDanfeEnum = StatusDoServicoEnum.Erro;
            documentoEsperado.StatusXmlEnum = StatusDoServicoEnum.FilaTratamento;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Builds the input for document 700 of type 18 with three service statuses. The
            // expected values above show which column each of them is written to.
            var documentoOuParcela = DadosDeDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(
                18,
                700,
                StatusDoServicoEnum.FilaEnvio,
                StatusDoServicoEnum.Erro,
                StatusDoServicoEnum.FilaTratamento);

            _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documentoOuParcela);

            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_marcar_o_documento_como_boleto_gerado_pelo_servico()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            documentoEsperado.BoletoGeradoPeloServico = BoletoGeradoPeloServico;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumentoEmAberto() };

            _todosOsDocumentosDoSap.AtualizarComoBoletoGeradoPeloServico(empresaLocal, idsDosDocumentos);

            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_incrementar_a_tentativa_de_geracao_de_boleto_do_documento()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            // Only the attempt counter should change. Every status passed below is NaoInformado,
            // and the expected row keeps its seeded status columns.
            documentoEsperado.NrTentativaGerarBoleto += UmaTentativaAdicionalDeGeracaoDeBoleto;
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var documentosOuParcelas = new List<DocumentoOuParcela>
            {
                DadosDeDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(
                    18,
                    700,
                    StatusDoServicoEnum.NaoInformado,
                    StatusDoServicoEnum.NaoInformado,
                    StatusDoServicoEnum.NaoInformado)
            };

            // Takes a list of documents or installments, so several failures can be recorded in
            // one call. Here there is a single entry.
            _todosOsDocumentosDoSap.AtualizarComoErroGeracaoBoleto(empresaLocal, documentosOuParcelas);

            var documentosDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
            ValidarDocumentoDoSap(documentoEsperado, documentosDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_ser_possivel_obter_apenas_os_documentos_cancelados_pelo_filtro_de_status()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // The same status code "O" is passed as in the non-cancelled test. Only the cancelled
            // flag differs, and it is expected to select the cancelled row instead of the open
            // one.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorStatus(DocumentoCancelado, new[] { "O" })
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_aplicar_o_limite_de_linha_mesmo_sem_filtro_de_ordenacao()
        {
            // Without ordering, which row survives the limit is not fixed. The expected document
            // is therefore looked up by the id that actually came back, among the three seeded
            // ones.
            var documentosSemeados = ObterTodosOsDocumentosDaNotaFiscalDeEntradaEsperados();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            // Fails with an exception from First if the returned id is not one of the three seeded
            // documents.
            ValidarDocumentoDoSapProjetado(documentosSemeados.First(x => x.DocumentoId == resultado.First().DocumentoId), resultado.First());
        }

        [Fact]
        public void Deve_ordenar_os_documentos_pela_data_do_documento_de_forma_crescente_sem_limitar_as_linhas()
        {
            var documentoEsperadoDoEmAberto = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var documentoEsperadoDoCancelado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Ascending order without a limit must return all three rows, oldest (open) first and
            // newest (cancelled) last.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.CrescenteDaDataDoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDaNotaFiscalDeEntrada, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoEmAberto, resultado.First());
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoCancelado, resultado.Last());
        }

        [Fact]
        public void Deve_limitar_as_linhas_do_resultado_ordenado_de_forma_decrescente()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Descending order combined with a limit of one keeps only the newest document, the
            // cancelled one.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.DecrescenteDaDataDoDocumento),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        /// <summary>
        /// The three expected documents matching the rows SemearOsDocumentosDaNotaFiscalDeEntrada
        /// inserts. Tests whose result order is undefined look up the matching expectation here by
        /// id.
        /// </summary>
        private DocumentoDoSap[] ObterTodosOsDocumentosDaNotaFiscalDeEntradaEsperados()
        {
            return new[]
            {
                DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado(),
                DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado(),
                DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado()
            };
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_documentos_de_dois_tipos_pelo_filtro_unindo_as_duas_tabelas()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            SemearODocumentoDaNotaDeCreditoDeCompra();
            // A type filter listing both 18 and 19 is expected to query both tables and merge the
            // four rows, as the id-based two-table test does.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18, 19 })
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
            ValidarDocumentoDoSapProjetado(documentoDaNotaDeCreditoEsperado, resultado.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_atualizar_o_anexo_do_documento_no_sap()
        {
            // The simulated DI API reports the document as found, returns code 0 from the update,
            // and has no query fields. No database seeding is needed because the update goes
            // through the simulated transaction control.
            var documentoNoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoEncontradoNoSap, 0, null);
            var repositorio = ObterRepositorioComODiApiSimulado(documentoNoSap);
            var documentoDoSap = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();

            // AtualizarAnexo is expected to look the document up by its DocumentoId, assign its
            // AnexoId, and save exactly once. The three assertions read those back from the
            // simulation.
            repositorio.AtualizarAnexo(documentoDoSap);

            Assert.Equal(documentoDoSap.DocumentoId, documentoNoSap.DocumentoBuscado);
            Assert.Equal(documentoDoSap.AnexoId, documentoNoSap.AnexoAtribuido);
            Assert.Equal(UmaUnicaAtualizacaoNoSap, documentoNoSap.QuantidadeDeAtualizacoes);
        }

        [Fact]
        public void Nao_deve_atualizar_o_anexo_quando_o_documento_nao_existe_no_sap()
        {
            // When the simulated lookup reports the document as missing, AtualizarAnexo must
            // return without an exception and without calling the update.
            var documentoNoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoNaoEncontradoNoSap, 0, null);
            var repositorio = ObterRepositorioComODiApiSimulado(documentoNoSap);
            var documentoDoSap = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();

            repositorio.AtualizarAnexo(documentoDoSap);

            Assert.Equal(NenhumaAtualizacaoNoSap, documentoNoSap.QuantidadeDeAtualizacoes);
        }

        [Fact]
        public void Deve_lancar_excecao_quando_o_sap_recusa_a_atualizacao_do_anexo()
        {
            // A return code of -1 from the simulated update is expected to make AtualizarAnexo
            // throw with a message containing "Documento bloqueado pelo SAP". With 0, it succeeds.
            var documentoNoSap = new DocumentoDoSapNoDiApiParaTeste(DocumentoEncontradoNoSap, -1, null);
            var repositorio = ObterRepositorioComODiApiSimulado(documentoNoSap);
            var documentoDoSap = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();

            var resultado = Record.Exception(() => repositorio.AtualizarAnexo(documentoDoSap));

            Assert.NotNull(resultado);
            Assert.Contains("Documento bloqueado pelo SAP", resultado.Message);
        }

        [Fact]
        public void Deve_obter_o_documento_pela_di_api_montando_a_consulta_na_tabela_do_documento()
        {
            // The simulation answers the DI API query with the field set from
            // ObterCamposDaConsultaDoDiApi and records the query text it receives. Nothing is
            // seeded, so the values asserted below come only from that field set.
            var documentoNoSap = new DocumentoDoSapNoDiApiParaTeste(true, 0, DadosDeDocumentoDoSapParaTeste.ObterCamposDaConsultaDoDiApi());
            var repositorio = ObterRepositorioComODiApiSimulado(documentoNoSap);
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            var idDoDocumento = ObterIdDoDocumentoEmAberto();

            // ObterPorDiApi is expected to build its query for the header table of the document's
            // type and include the document id. The simulation's recorded text is checked for
            // both.
            var resultado = repositorio.ObterPorDiApi(empresaLocal, idDoDocumento);

            Assert.NotNull(resultado);
            Assert.Contains(TabelaDaNotaFiscalDeEntrada, documentoNoSap.QueryExecutada);
            Assert.Contains(700.ToString(), documentoNoSap.QueryExecutada);
            Assert.Equal(700, resultado.DocumentoId);
            Assert.Equal(18, resultado.DocumentoTipo);
            Assert.Equal(1001, resultado.NumeroDocumento);
            Assert.Equal("F0001", resultado.ParceiroCodigo);
            Assert.Equal(1800.00m, resultado.ValorTotal);
            // Observacao and Serie are expected to stay null, showing that fields absent from the
            // DI API answer are left unset rather than filled with defaults.
            Assert.Null(resultado.Observacao);
            Assert.Null(resultado.Serie);
        }

        /// <summary>
        /// Builds a repository whose transaction control is the simulated DI API object, while
        /// every other dependency is the real one from the fixture. Only DI API calls are
        /// redirected.
        /// </summary>
        private TodosOsDocumentosDoSap ObterRepositorioComODiApiSimulado(DocumentoDoSapNoDiApiParaTeste documentoNoSap)
        {
            return new TodosOsDocumentosDoSap(documentoNoSap.ControleDeTransacao, _usuarioConectado, _empresaDoSapConectada, _todasAsTemplateDeString, _tiposDeConexaoComBancoDeDados, _mapeamentoCache);
        }

        /// <summary>
        /// The type filter here produces no query expression of its own. The repository must still
        /// pick the type 18 table and return all three rows, not throw or return nothing.
        /// </summary>
        [Fact]
        public void Deve_obter_todos_os_documentos_do_tipo_quando_nenhum_filtro_gera_expressao()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao()
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDaNotaFiscalDeEntrada, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
        }

        [Fact]
        public void Deve_limitar_as_linhas_quando_nenhum_filtro_gera_expressao()
        {
            var documentosSemeados = ObterTodosOsDocumentosDaNotaFiscalDeEntradaEsperados();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // The same expression-less type filter with a row limit. As in the earlier unordered
            // test, the surviving row is matched by its returned id.
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao(),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentosSemeados.First(x => x.DocumentoId == resultado.First().DocumentoId), resultado.First());
        }

        [Fact]
        public void Deve_ordenar_de_forma_crescente_quando_nenhum_filtro_gera_expressao()
        {
            var documentoEsperadoDoEmAberto = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var documentoEsperadoDoCancelado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Ordering must still apply when the only type filter adds no condition, giving the
            // open document first and the cancelled one last.
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao(),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.CrescenteDaDataDoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDaNotaFiscalDeEntrada, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoEmAberto, resultado.First());
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoCancelado, resultado.Last());
        }

        [Fact]
        public void Deve_ordenar_de_forma_crescente_e_limitar_as_linhas_quando_nenhum_filtro_gera_expressao()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Ascending order plus a limit of one, with no conditions, keeps only the oldest row,
            // the open document.
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao(),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.CrescenteDaDataDoDocumento),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ordenar_de_forma_decrescente_quando_nenhum_filtro_gera_expressao()
        {
            var documentoEsperadoDoCancelado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var documentoEsperadoDoEmAberto = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Descending order with no conditions reverses the result, cancelled first and open
            // last, across all three rows.
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao(),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.DecrescenteDaDataDoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Equal(QuantidadeDeDocumentosDaNotaFiscalDeEntrada, resultado.Count);
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoCancelado, resultado.First());
            ValidarDocumentoDoSapProjetado(documentoEsperadoDoEmAberto, resultado.Last());
        }

        [Fact]
        public void Deve_ordenar_de_forma_decrescente_e_limitar_as_linhas_quando_nenhum_filtro_gera_expressao()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
            var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Descending order plus a limit of one, with no conditions, keeps only the newest row,
            // the cancelled document.
            var filtros = new IFiltroDocumentoSap[]
            {
                ObterFiltroPorTipoSemExpressao(),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorOrdenacao(TipoOrdenacaoEnum.DecrescenteDaDataDoDocumento),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorLimiteDeLinha(LimiteDeUmUnicoDocumento)
            };

            var resultado = _todosOsDocumentosDoSap.ObterPor(empresaLocal, filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_os_documentos_por_filtro_sem_informar_a_empresa()
        {
            var documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
            SemearOsDocumentosDaNotaFiscalDeEntrada();
            // Document 700 is the open document. The type and id filters narrow the seeded rows to
            // that one.
            var filtros = new IFiltroDocumentoSap[]
            {
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo(new[] { 18 }),
                DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorDocumentoIds(new [] { 700 })
            };

            // The local company here carries no database. The repository is expected to fall back
            // to the connected company's database, which is where the seeds were written, so row
            // 700 is still found.
            var resultado = _todosOsDocumentosDoSap.ObterPor(DadosDeEmpresaLocalParaTeste.ObterEmpresaLocalNaoInformada(), filtros);

            Assert.Single(resultado);
            ValidarDocumentoDoSapProjetado(documentoEsperado, resultado.First());
        }


        /// <summary>
        /// Type 18 filter variant that produces no query expression. The tests use it to check that
        /// ordering and limiting still work without a where clause.
        /// </summary>
        private static IFiltroDocumentoSap ObterFiltroPorTipoSemExpressao()
        {
            return DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipoSemExpressao(new[] { 18 });
        }

        /// <summary>
        /// Type 18, id 700 is the seeded open document, the one most tests expect back.
        /// </summary>
        private IdDoDocumento ObterIdDoDocumentoEmAberto()
        {
            return DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 700);
        }

        /// <summary>
        /// Ids of all four seeded documents: the three purchase invoices (700, 701, 702) and the
        /// credit note (703, type 19).
        /// </summary>
        private IdDoDocumento[] ObterIdsDeTodosOsDocumentosSemeados()
        {
            return new[]
            {
                ObterIdDoDocumentoEmAberto(),
                DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 701),
                DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 702),
                DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(19, 703)
            };
        }

        /// <summary>
        /// Empties the installment table and then the header table, and inserts the open, closed
        /// and cancelled rows. Every test that calls it therefore starts from exactly these three
        /// purchase-invoice rows, whatever earlier tests left. Installment rows are deleted before
        /// the header rows they belong to.
        /// </summary>
        private void SemearOsDocumentosDaNotaFiscalDeEntrada()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaFiscalDeEntrada);
            _banco.LimparTabelaComDelete(TabelaDaNotaFiscalDeEntrada);

            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoEmAberto());
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoFechado());
            _banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoCancelado());
        }

        /// <summary>
        /// Same clear-then-insert pattern for the credit-note tables, leaving exactly one type 19
        /// row. Two-table tests call it after the purchase-invoice seeding.
        /// </summary>
        private void SemearODocumentoDaNotaDeCreditoDeCompra()
        {
            _banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaDeCreditoDeCompra);
            _banco.LimparTabelaComDelete(TabelaDaNotaDeCreditoDeCompra);

            _banco.Inserir(TabelaDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaNotaDeCreditoDeCompra());
        }

        /// <summary>
        /// Compares every column the repository's projection returns. A separate assert per field
        /// makes a failure name the exact column that differs. Enum-typed and raw versions of a
        /// field are both checked, so the mapping between them is covered too.
        /// </summary>
        private void ValidarDocumentoDoSapProjetado(DocumentoDoSap objetoEsperado, DocumentoDoSap objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.DocumentoTipo, objetoDoBanco.DocumentoTipo);
            Assert.Equal(objetoEsperado.DocumentoTipoEnum, objetoDoBanco.DocumentoTipoEnum);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.DocStatusEnum, objetoDoBanco.DocStatusEnum);
            Assert.Equal(objetoEsperado.Cancelado, objetoDoBanco.Cancelado);
            Assert.Equal(objetoEsperado.NumeroDocumento, objetoDoBanco.NumeroDocumento);
            Assert.Equal(objetoEsperado.NumeroSerial, objetoDoBanco.NumeroSerial);
            Assert.Equal(objetoEsperado.Serie, objetoDoBanco.Serie);
            Assert.Equal(objetoEsperado.ModeloId, objetoDoBanco.ModeloId);
            Assert.Equal(objetoEsperado.SequenciaId, objetoDoBanco.SequenciaId);
            Assert.Equal(objetoEsperado.NrParcelas, objetoDoBanco.NrParcelas);
            Assert.Equal(objetoEsperado.NumeroRefCliente, objetoDoBanco.NumeroRefCliente);
            Assert.Equal(objetoEsperado.DataDoDocumento, objetoDoBanco.DataDoDocumento);
            Assert.Equal(objetoEsperado.DataDoLancamento, objetoDoBanco.DataDoLancamento);
            Assert.Equal(objetoEsperado.DataDeVencimento, objetoDoBanco.DataDeVencimento);
            Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
            Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
            Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
            Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
            Assert.Equal(objetoEsperado.ValorTotal, objetoDoBanco.ValorTotal);
            Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
            Assert.Equal(objetoEsperado.Endereco, objetoDoBanco.Endereco);
            Assert.Equal(objetoEsperado.StatusBoleto, objetoDoBanco.StatusBoleto);
            Assert.Equal(objetoEsperado.StatusDanfe, objetoDoBanco.StatusDanfe);
            Assert.Equal(objetoEsperado.StatusDanfeEnum, objetoDoBanco.StatusDanfeEnum);
            Assert.Equal(objetoEsperado.StatusXml, objetoDoBanco.StatusXml);
            Assert.Equal(objetoEsperado.StatusXmlEnum, objetoDoBanco.StatusXmlEnum);
            Assert.Equal(objetoEsperado.BoletoSalvo, objetoDoBanco.BoletoSalvo);
            Assert.Equal(objetoEsperado.NrTentativaGerarBoleto, objetoDoBanco.NrTentativaGerarBoleto);
            Assert.Equal(objetoEsperado.DanfeImpresso, objetoDoBanco.DanfeImpresso);
            Assert.Equal(objetoEsperado.GeracaoAutomaticaBoleto, objetoDoBanco.GeracaoAutomaticaBoleto);
            Assert.Equal(objetoEsperado.NrImpressaoNfeNfse, objetoDoBanco.NrImpressaoNfeNfse);
            Assert.Equal(objetoEsperado.BoletoGeradoPeloServico, objetoDoBanco.BoletoGeradoPeloServico);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.ValorTotalFc, objetoDoBanco.ValorTotalFc);
            Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
            Assert.Equal(objetoEsperado.CondicaoDePagamentoCodigo, objetoDoBanco.CondicaoDePagamentoCodigo);
            Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
            Assert.Equal(objetoEsperado.PagoAteData, objetoDoBanco.PagoAteData);
            Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            Assert.Equal(objetoEsperado.DescontoPercentual, objetoDoBanco.DescontoPercentual);
            Assert.Equal(objetoEsperado.TipoDeTransporte, objetoDoBanco.TipoDeTransporte);
            Assert.Equal(objetoEsperado.NumeroDaRota, objetoDoBanco.NumeroDaRota);
            Assert.Equal(objetoEsperado.TipoDeItemServicoId, objetoDoBanco.TipoDeItemServicoId);
            Assert.Equal(objetoEsperado.TipoDeItemServicoEnum, objetoDoBanco.TipoDeItemServicoEnum);
            Assert.Equal(objetoEsperado.CodigoVendendor, objetoDoBanco.CodigoVendendor);
            Assert.Equal(objetoEsperado.ImpostoRetido, objetoDoBanco.ImpostoRetido);
            Assert.Equal(objetoEsperado.ConsolidadorCodigo, objetoDoBanco.ConsolidadorCodigo);
            Assert.Equal(objetoEsperado.ConsolidadorTipo, objetoDoBanco.ConsolidadorTipo);
            Assert.Equal(objetoEsperado.BloqueioDePagamento, objetoDoBanco.BloqueioDePagamento);
            Assert.Equal(objetoEsperado.EhBloqueioPagamento, objetoDoBanco.EhBloqueioPagamento);
            Assert.Equal(objetoEsperado.ObservacaoAbertura, objetoDoBanco.ObservacaoAbertura);
            Assert.Equal(objetoEsperado.ObservacaoEncerramento, objetoDoBanco.ObservacaoEncerramento);
            Assert.Equal(objetoEsperado.PdfModelo2122Gerado, objetoDoBanco.PdfModelo2122Gerado);
            Assert.Equal(objetoEsperado.AnexoId, objetoDoBanco.AnexoId);
            Assert.Equal(objetoEsperado.ContaControle, objetoDoBanco.ContaControle);
            Assert.Equal(objetoEsperado.ValorTotalMax, objetoDoBanco.ValorTotalMax);
        }

        /// <summary>
        /// Full comparison used after update tests, which read rows straight from the table. It
        /// adds four columns that the projected queries do not return and that therefore cannot be
        /// checked on ObterPor results.
        /// </summary>
        private void ValidarDocumentoDoSap(DocumentoDoSap objetoEsperado, DocumentoDoSap objetoDoBanco)
        {
            ValidarDocumentoDoSapProjetado(objetoEsperado, objetoDoBanco);
            Assert.Equal(objetoEsperado.StatusBoletoServico, objetoDoBanco.StatusBoletoServico);
            Assert.Equal(objetoEsperado.NumeroDaFatura, objetoDoBanco.NumeroDaFatura);
            Assert.Equal(objetoEsperado.CodigoDoEnderecoDeEntrega, objetoDoBanco.CodigoDoEnderecoDeEntrega);
            Assert.Equal(objetoEsperado.NumeroNfeNfse, objetoDoBanco.NumeroNfeNfse);
        }
    }
}
