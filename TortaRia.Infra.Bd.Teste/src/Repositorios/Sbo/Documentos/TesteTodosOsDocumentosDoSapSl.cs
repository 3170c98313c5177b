using System.Text.Json;
using Flurl.Http.Testing;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using B1SLayer;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

/// <summary>
/// Placing the class in this xUnit collection keeps its tests from running in parallel with the
/// other tests of the same collection, which matters because every test deletes and reinserts rows
/// in shared tables.
/// </summary>
[Xunit.Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsDocumentosDoSapSl
{
	/// <summary>
	/// The repository under test, resolved from the fixture's service provider like every other
	/// field here.
	/// </summary>
	private readonly TodosOsDocumentosDoSapSl _todosOsDocumentosDoSapSl;
	/// <summary>
	/// Helper used to clear tables, insert seed rows and read rows back after an update, going
	/// around the repository so updates are checked on what was actually stored.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;
	/// <summary>
	/// Company database name; most tests build their EmpresaLocal from it so the repository queries
	/// the seeded tables.
	/// </summary>
	private readonly string _bancoDeDadosDaEmpresa;
	/// <summary>
	/// Must be a Moq mock: ConfigurarConexaoComAServiceLayer calls Mock.Get on it, and Mock.Get
	/// throws for an object that is not a mock.
	/// </summary>
	private readonly IServiceLayerApi _serviceLayerApi;
	/// <summary>
	/// Addon database, used by one test as a company database that lacks the document tables.
	/// </summary>
	private readonly string _bancoDeDadosSemAsTabelasDoSap;

	/// <summary>
	/// Table names passed to _banco for seeding and reading back; the invoice table name must also
	/// appear in the error raised when the tables are missing.
	/// </summary>
	private const string TabelaDaNotaFiscalDeEntrada = "OPCH";
	private const string TabelaDaNotaDeCreditoDeCompra = "ORPC";
	private const string TabelaDeParcelaDaNotaFiscalDeEntrada = "PCH6";
	private const string TabelaDeParcelaDaNotaDeCreditoDeCompra = "RPC6";
	/// <summary>
	/// Three incoming invoice rows plus one credit note row, the total seeded when both seeding
	/// methods run.
	/// </summary>
	private const int QuantidadeDeDocumentosDosDoisTiposDeDocumento = 4;
	/// <summary>
	/// Values the update methods are expected to write or add: the flags become 1 and the counters
	/// grow by one from their seeded values.
	/// </summary>
	private const int DanfeImpresso = 1;
	private const int BoletoSalvo = 1;
	private const int BoletoGeradoPeloServico = 1;
	private const int UmaImpressaoAdicionalDaNfe = 1;
	private const int UmaTentativaAdicionalDeGeracaoDeBoleto = 1;
	/// <summary>
	/// First argument of ObterFiltroPorStatus; with the same status list, false is expected to
	/// return only the open row and true only the cancelled row.
	/// </summary>
	private const bool DocumentoNaoCancelado = false;
	private const bool DocumentoCancelado = true;
	/// <summary>
	/// Settings for the SLConnection returned by the mock; no real server is reached because
	/// HttpTest intercepts the Flurl requests made while it is in scope.
	/// </summary>
	private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
	private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
	private const string UsuarioDaServiceLayer = "manager";
	private const string SenhaDaServiceLayer = "SENHA_DE_TESTE";
	private const string SessaoDaServiceLayer = "SessaoDeTeste";
	private const int TempoDaSessaoEmMinutos = 30;
	/// <summary>
	/// Body and status code of the queued reply that makes the attachment update fail.
	/// </summary>
	private const string MensagemDeErroDaServiceLayer = "Documento bloqueado pela Service Layer";
	private const int StatusDeErroDaServiceLayer = 500;
	/// <summary>
	/// Path fragment that picks the document update out of the call log and leaves out the login
	/// request; CampoDoAnexo is the JSON property expected to carry AnexoId.
	/// </summary>
	private const string RecursoDeNotasFiscaisDeEntrada = "PurchaseInvoices";
	private const string CampoDoAnexo = "AttachmentEntry";
	/// <summary>
	/// Text the repository's exception must contain when filters arrive without a document type
	/// filter.
	/// </summary>
	private const string MensagemDeTipoDeDocumentoNaoInformado = "Tipos de Documentos não informados!";


	/// <summary>
	/// xUnit creates a new instance for each test, so all migrations run before every test and each
	/// test resolves its services again.
	/// </summary>
	public TesteTodosOsDocumentosDoSapSl(TesteFixture fixture)
	{
		fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
		_todosOsDocumentosDoSapSl = fixture.Provider.GetRequiredService<TodosOsDocumentosDoSapSl>() ?? throw new Exception("Serviço TodosOsDocumentosDoSapSl não encontrados");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
		// Both database names come from the same connection settings: the company one holds the
		// document tables, the addon one is used where they must be absent.
		_bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
		_serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
		_bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;

	}

	[Xunit.Fact]
	public void Deve_devolver_lista_vazia_ao_obter_documentos_sem_informar_id_de_documento()
	{
		// No seeding: the tables may still hold rows from earlier tests, so an empty result shows
		// that an empty id list yields no rows rather than all rows.
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, []);

		Xunit.Assert.NotNull(documentosDoSap);
		Xunit.Assert.Empty(documentosDoSap);
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_apenas_o_documento_informado()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// Only id 700 of the three seeded invoice rows is requested, so exactly one document must
		// come back.
		IdDoDocumento[] idsDeDocumento = [ObterIdDoDocumentoEmAberto()];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idsDeDocumento);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_de_dois_tipos_unindo_as_duas_tabelas()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		DocumentoDoSap documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		SemearODocumentoDaNotaDeCreditoDeCompra();
		// Ids 700 to 702 point at the invoice table and 703 at the credit note table, so four
		// results can only come from reading both tables.
		IdDoDocumento[] idsDeDocumento = ObterIdsDeTodosOsDocumentosSemeados();

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idsDeDocumento);

		Xunit.Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, documentosDoSap.Count);
		// Results are matched by DocumentoId so the test does not depend on the order in which the
		// two tables are combined.
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
		ValidarDocumentoDoSap(documentoDaNotaDeCreditoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_lancar_excecao_ao_obter_documentos_por_filtro_sem_informar_o_tipo_de_documento()
	{
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		// Only a number filter is given; without a type filter the repository must throw with
		// MensagemDeTipoDeDocumentoNaoInformado in the message.
		IFiltroDocumentoSap[] filtros = [DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorNumeroDocumento(1001)];

		var excecao = Xunit.Record.Exception(() => _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros));

		Xunit.Assert.NotNull(excecao);
		Xunit.Assert.Contains(MensagemDeTipoDeDocumentoNaoInformado, excecao.Message);
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_tipo_e_de_status()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// The type filter limits the search to incoming invoices; the status filter with
		// DocumentoNaoCancelado must keep only the open row of the three seeded.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada]),
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorStatus(DocumentoNaoCancelado, ["O"]),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_numero_do_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// Number 1002 is expected to match the seeded closed row only.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada]),
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorNumeroDocumento(1002),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_codigo_do_parceiro()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// Partner code F0002 is expected to match only the cancelled row.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada]),
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorParceiroCodigo("F0002"),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_pelo_filtro_de_ids_de_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// Document id 701 selects the closed row, the same one fetched by id in the other tests.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada]),
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorDocumentoIds([701]),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_o_documento_com_o_campo_de_usuario_solicitado()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = ObterIdDoDocumentoEmAberto();

		// Requests one user field by name; the returned document must carry its value in
		// CamposDeUsuario besides the standard columns.
		var documentoDoSap = _todosOsDocumentosDoSapSl.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, ["U_TX_NDfe"]);

		Xunit.Assert.NotNull(documentoDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSap);
		Xunit.Assert.Equal("NFE-0001", documentoDoSap.CamposDeUsuario["U_TX_NDfe"]);
	}

	[Xunit.Fact]
	public void Deve_devolver_lista_vazia_ao_obter_documentos_com_campo_de_usuario_sem_informar_id_de_documento()
	{
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		// Same empty-input rule as the plain query: no ids must give an empty, non-null list.
		List<IdDoDocumento> idsDeDocumento = [];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterComCampoDeUsuario(empresaLocal, idsDeDocumento, ["U_TX_NDfe"]);

		Xunit.Assert.NotNull(documentosDoSap);
		Xunit.Assert.Empty(documentosDoSap);
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_com_campo_de_usuario_dos_dois_tipos_de_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		DocumentoDoSap documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		SemearODocumentoDaNotaDeCreditoDeCompra();
		List<IdDoDocumento> idsDeDocumento = ObterIdsDeTodosOsDocumentosSemeados().ToList();

		// Only the invoice row's user field value is asserted; the credit note is checked only
		// through the standard columns.
		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterComCampoDeUsuario(empresaLocal, idsDeDocumento, ["U_TX_NDfe"]);

		Xunit.Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, documentosDoSap.Count);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
		ValidarDocumentoDoSap(documentoDaNotaDeCreditoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
		Xunit.Assert.Equal("NFE-0001", documentosDoSap.First(x => x.DocumentoId == documentoEsperado.DocumentoId).CamposDeUsuario["U_TX_NDfe"]);
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_o_documento_pelo_id_do_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 701);

		var documentoDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idDoDocumento);

		Xunit.Assert.NotNull(documentoDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSap);
	}

	[Xunit.Fact]
	public void Deve_indicar_que_o_documento_fechado_esta_fechado()
	{
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 701);

		// Row 701 is the closed document, so the answer must be true; the next test checks that
		// row 700 gives false.
		var ehDocumentoFechado = _todosOsDocumentosDoSapSl.EhDocumentoFechado(empresaLocal, idDoDocumento);

		Xunit.Assert.True(ehDocumentoFechado);
	}

	[Xunit.Fact]
	public void Deve_indicar_que_o_documento_em_aberto_nao_esta_fechado()
	{
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = ObterIdDoDocumentoEmAberto();

		var ehDocumentoFechado = _todosOsDocumentosDoSapSl.EhDocumentoFechado(empresaLocal, idDoDocumento);

		Xunit.Assert.False(ehDocumentoFechado);
	}

	[Xunit.Fact]
	public void Deve_marcar_o_documento_como_danfe_impresso_e_incrementar_o_numero_de_impressoes()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		// Starts from the seeded open row's expected values and applies the two changes the update
		// must make: DanfeImpresso set to 1 and the print count raised by one, so a seeded count
		// of n must read back as n + 1.
		documentoEsperado.DanfeImpresso = DanfeImpresso;
		documentoEsperado.NrImpressaoNfeNfse += UmaImpressaoAdicionalDaNfe;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = ObterIdDoDocumentoEmAberto();

		_todosOsDocumentosDoSapSl.AtualizarComoDanfeImpresso(empresaLocal, idDoDocumento);

		// Reads the stored row straight from the table rather than through the repository, so the
		// comparison checks what the update wrote and that no other compared column changed.
		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_marcar_o_documento_como_boleto_salvo_no_disco()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		documentoEsperado.BoletoSalvo = BoletoSalvo;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		List<IdDoDocumento> idsDeDocumento = [ObterIdDoDocumentoEmAberto()];

		// Takes a list, here with one id; only BoletoSalvo is expected to change.
		_todosOsDocumentosDoSapSl.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal, idsDeDocumento);

		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_marcar_o_documento_como_danfe_impresso_em_lote()
	{
		// The batch version is expected to set both DanfeImpresso and BoletoSalvo and raise the
		// print count by one, unlike AtualizarComoDanfeImpresso, which leaves BoletoSalvo as
		// seeded.
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		documentoEsperado.DanfeImpresso = DanfeImpresso;
		documentoEsperado.BoletoSalvo = BoletoSalvo;
		documentoEsperado.NrImpressaoNfeNfse += UmaImpressaoAdicionalDaNfe;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		List<IdDoDocumento> idsDeDocumento = [ObterIdDoDocumentoEmAberto()];

		_todosOsDocumentosDoSapSl.AtualizarComoDanfeImpressoEmLote(empresaLocal, idsDeDocumento);

		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_atualizar_os_status_de_boleto_danfe_e_xml_do_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		// The first status passed to ObterDocumentoOuParcela, Processando, must land in both
		// boleto fields, while the danfe and XML statuses map one to one.
		documentoEsperado.StatusBoleto = (int)StatusDoServicoEnum.Processando;
		documentoEsperado.StatusBoletoServico = (int)StatusDoServicoEnum.Processando;
		documentoEsperado.StatusDanfeEnum = StatusDoServicoEnum.SalvarNoDisco;
		documentoEsperado.StatusXmlEnum = StatusDoServicoEnum.SalvarNoDiscoEBase64;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		DocumentoOuParcela documentoOuParcela = DadosDeDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 700,
			StatusDoServicoEnum.Processando, StatusDoServicoEnum.SalvarNoDisco, StatusDoServicoEnum.SalvarNoDiscoEBase64);

		_todosOsDocumentosDoSapSl.AtualizarStatusDanfeBoletoXml(empresaLocal, documentoOuParcela);

		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_marcar_o_documento_como_boleto_gerado_pelo_servico()
	{
		// Only BoletoGeradoPeloServico is expected to change on row 700.
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		documentoEsperado.BoletoGeradoPeloServico = BoletoGeradoPeloServico;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		List<IdDoDocumento> idsDeDocumento = [ObterIdDoDocumentoEmAberto()];

		_todosOsDocumentosDoSapSl.AtualizarComoBoletoGeradoPeloServico(empresaLocal, idsDeDocumento);

		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_incrementar_a_tentativa_de_geracao_de_boleto_do_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		// Error path: the statuses passed are NaoDisponivel, but only the attempt counter must
		// change; every other compared column must keep its seeded value.
		documentoEsperado.NrTentativaGerarBoleto += UmaTentativaAdicionalDeGeracaoDeBoleto;
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		List<DocumentoOuParcela> documentosOuParcelas =
		[
			DadosDeDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 700,
				StatusDoServicoEnum.NaoDisponivel, StatusDoServicoEnum.NaoDisponivel, StatusDoServicoEnum.NaoDisponivel),
		];

		_todosOsDocumentosDoSapSl.AtualizarComoErroGeracaoBoleto(empresaLocal, documentosOuParcelas);

		List<DocumentoDoSap> documentoDoSapDoBanco = _banco.ObterTodosDaTabela<DocumentoDoSap>(TabelaDaNotaFiscalDeEntrada);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSapDoBanco.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_o_documento_pela_di_api_lendo_a_tabela_do_documento()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoFechadoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 701);

		// ObterPorDiApi must return the same mapped document as ObterPor for row 701.
		var documentoDoSap = _todosOsDocumentosDoSapSl.ObterPorDiApi(empresaLocal, idDoDocumento);

		Xunit.Assert.NotNull(documentoDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSap);
	}

	[Xunit.Fact]
	public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_o_documento_sem_informar_a_empresa()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = ObterIdDoDocumentoEmAberto();
		// EmpresaLocal without a company: the document must still be found, so the repository has
		// to fall back to the connected company's database.
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocalNaoInformada();

		var documentoDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idDoDocumento);

		Xunit.Assert.NotNull(documentoDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSap);
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_apenas_os_documentos_cancelados_pelo_filtro_de_status()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoCanceladoEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		// Same status list as the non-cancelled test but with DocumentoCancelado; only the
		// cancelled row is expected.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada]),
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorStatus(DocumentoCancelado, ["O"]),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_os_documentos_sem_informar_a_empresa()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento[] idsDeDocumento = [ObterIdDoDocumentoEmAberto()];
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocalNaoInformada();

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idsDeDocumento);

		Xunit.Assert.Single(documentosDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First());
	}

	[Xunit.Fact]
	public void Deve_ser_possivel_obter_os_documentos_de_dois_tipos_pelo_filtro_unindo_as_duas_tabelas()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		DocumentoDoSap documentoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoDaNotaDeCreditoDeCompraEsperado();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		SemearODocumentoDaNotaDeCreditoDeCompra();
		// A single type filter naming both document types must yield all four seeded rows from
		// both tables.
		IFiltroDocumentoSap[] filtros =
		[
			DadosDeFiltroDocumentoSapParaTeste.ObterFiltroPorTipo([(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, (int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra]),
		];

		var documentosDoSap = _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, filtros);

		Xunit.Assert.Equal(QuantidadeDeDocumentosDosDoisTiposDeDocumento, documentosDoSap.Count);
		ValidarDocumentoDoSap(documentoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoEsperado.DocumentoId));
		ValidarDocumentoDoSap(documentoDaNotaDeCreditoEsperado, documentosDoSap.First(x => x.DocumentoId == documentoDaNotaDeCreditoEsperado.DocumentoId));
	}

	[Xunit.Fact]
	public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_o_documento_pela_di_api_sem_informar_a_empresa()
	{
		DocumentoDoSap documentoEsperado = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();
		SemearOsDocumentosDaNotaFiscalDeEntrada();
		IdDoDocumento idDoDocumento = ObterIdDoDocumentoEmAberto();
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocalNaoInformada();

		var documentoDoSap = _todosOsDocumentosDoSapSl.ObterPorDiApi(empresaLocal, idDoDocumento);

		Xunit.Assert.NotNull(documentoDoSap);
		ValidarDocumentoDoSap(documentoEsperado, documentoDoSap);
	}

	[Xunit.Fact]
	public void Deve_enviar_o_anexo_do_documento_para_a_service_layer()
	{
		// Disposing HttpTest at the end of the test stops the interception, so the queued replies
		// and the call log belong to this test alone.
		using var requisicoesSimuladas = new HttpTest();
		ConfigurarServiceLayer(requisicoesSimuladas);
		DocumentoDoSap documentoDoSap = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();

		// AtualizarAnexo receives the document alone, with no EmpresaLocal; the connection comes
		// from the mocked IServiceLayerApi.
		_todosOsDocumentosDoSapSl.AtualizarAnexo(documentoDoSap);

		// The request body must carry AnexoId under AttachmentEntry, and the URL path must contain
		// the DocumentoId so the update targets the right document.
		JsonElement documentoEnviado = ObterDocumentoEnviado(requisicoesSimuladas);
		Xunit.Assert.Equal(documentoDoSap.AnexoId, documentoEnviado.GetProperty(CampoDoAnexo).GetInt32());
		Xunit.Assert.Contains(documentoDoSap.DocumentoId.ToString(), ObterCaminhoDaRequisicaoDoDocumento(requisicoesSimuladas));
	}

	[Xunit.Fact]
	public void Deve_propagar_a_excecao_quando_a_service_layer_recusa_a_atualizacao_do_anexo()
	{
		using var requisicoesSimuladas = new HttpTest();
		ConfigurarServiceLayerQueRecusaAAtualizacao(requisicoesSimuladas);
		DocumentoDoSap documentoDoSap = DadosDeDocumentoDoSapParaTeste.ObterDocumentoEmAbertoEsperado();

		// Only requires that some exception escapes; its type and message are not checked.
		var excecao = Xunit.Record.Exception(() => _todosOsDocumentosDoSapSl.AtualizarAnexo(documentoDoSap));

		Xunit.Assert.NotNull(excecao);
	}

	/// <summary>
	/// Replies are used in the order queued: the first answers the login that the SLConnection
	/// sends before its first request, with a session id and a timeout in minutes, and the second,
	/// an empty JSON object, answers the update.
	/// </summary>
	private void ConfigurarServiceLayer(HttpTest requisicoesSimuladas)
	{
		requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
		requisicoesSimuladas.RespondWithJson(new { });
		// The mock is set up after queueing, which works because no request is sent until the
		// repository is called.
		ConfigurarConexaoComAServiceLayer();
	}

	private void ConfigurarServiceLayerQueRecusaAAtualizacao(HttpTest requisicoesSimuladas)
	{
		requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
		// Login succeeds, but the next request gets a 500 with a plain text body, which Flurl
		// treats as a failed call by default.
		requisicoesSimuladas.RespondWith(MensagemDeErroDaServiceLayer, StatusDeErroDaServiceLayer);
		ConfigurarConexaoComAServiceLayer();
	}

	private void ConfigurarConexaoComAServiceLayer()
	{
		// Any connection-string argument gets the same SLConnection instance, built once when the
		// setup runs; the setup stays on the mock after the test ends.
		Mock.Get(_serviceLayerApi)
			.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
			.Returns(new SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));
	}

	private static JsonElement ObterDocumentoEnviado(HttpTest requisicoesSimuladas)
	{
		// Last picks the most recent call to the invoice resource and throws if none was made,
		// failing the test there; the body is parsed as JSON so single properties can be read.
		var chamada = requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.Contains(RecursoDeNotasFiscaisDeEntrada));
		return JsonDocument.Parse(chamada.RequestBody).RootElement;
	}

	private static string ObterCaminhoDaRequisicaoDoDocumento(HttpTest requisicoesSimuladas)
	{
		// Same filter as ObterDocumentoEnviado, returning only the URL path so the document id in
		// it can be checked.
		return requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.Contains(RecursoDeNotasFiscaisDeEntrada)).Request.Url.Path;
	}

	[Xunit.Fact]
	public void Deve_estourar_ao_consultar_os_documentos_em_um_banco_de_dados_sem_as_tabelas_do_sap()
	{
		// No seeding: the addon database has no document tables, so the query must fail and its
		// error must name the invoice table.
		EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);
		IdDoDocumento[] idsDeDocumento = [ObterIdDoDocumentoEmAberto()];

		var excecao = Xunit.Record.Exception(() => _todosOsDocumentosDoSapSl.ObterPor(empresaLocal, idsDeDocumento));

		Xunit.Assert.NotNull(excecao);
		Xunit.Assert.Contains(TabelaDaNotaFiscalDeEntrada, excecao.Message);
	}

	private IdDoDocumento ObterIdDoDocumentoEmAberto()
	{
		// Id 700 is the open invoice row, used as the default document by most tests.
		return DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 700);
	}

	private IdDoDocumento[] ObterIdsDeTodosOsDocumentosSemeados()
	{
		// Order follows the seeded rows: 700, 701 and 702 in the invoice table, 703 in the credit
		// note table.
		return
		[
			ObterIdDoDocumentoEmAberto(),
			DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 701),
			DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada, 702),
			DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento((int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra, 703),
		];
	}

	private void SemearOsDocumentosDaNotaFiscalDeEntrada()
	{
		// Installment rows are deleted before document rows and none are reinserted, so each test
		// starts with exactly the three invoice rows and an empty installment table.
		_banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaFiscalDeEntrada);
		_banco.LimparTabelaComDelete(TabelaDaNotaFiscalDeEntrada);
		_banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoEmAberto());
		_banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoFechado());
		_banco.Inserir(TabelaDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoCancelado());
	}

	private void SemearODocumentoDaNotaDeCreditoDeCompra()
	{
		// Same pattern for credit notes, leaving exactly one credit note row and no installments.
		_banco.LimparTabelaComDelete(TabelaDeParcelaDaNotaDeCreditoDeCompra);
		_banco.LimparTabelaComDelete(TabelaDaNotaDeCreditoDeCompra);
		_banco.Inserir(TabelaDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapParaTeste.ObterColunasDoDocumentoDaNotaDeCreditoDeCompra());
	}

	private void ValidarDocumentoDoSap(DocumentoDoSap objetoEsperado, DocumentoDoSap objetoDoBanco)
	{
		// Compares every mapped property one by one so a failure names the first differing value;
		// raw columns and their enum forms are both compared, catching a fault in either mapping.
		Xunit.Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
		Xunit.Assert.Equal(objetoEsperado.DocumentoTipo, objetoDoBanco.DocumentoTipo);
		Xunit.Assert.Equal(objetoEsperado.DocumentoTipoEnum, objetoDoBanco.DocumentoTipoEnum);
		Xunit.Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
		Xunit.Assert.Equal(objetoEsperado.DocStatusEnum, objetoDoBanco.DocStatusEnum);
		Xunit.Assert.Equal(objetoEsperado.Cancelado, objetoDoBanco.Cancelado);
		Xunit.Assert.Equal(objetoEsperado.NumeroDocumento, objetoDoBanco.NumeroDocumento);
		Xunit.Assert.Equal(objetoEsperado.NumeroSerial, objetoDoBanco.NumeroSerial);
		Xunit.Assert.Equal(objetoEsperado.Serie, objetoDoBanco.Serie);
		Xunit.Assert.Equal(objetoEsperado.ModeloId, objetoDoBanco.ModeloId);
		Xunit.Assert.Equal(objetoEsperado.SequenciaId, objetoDoBanco.SequenciaId);
		Xunit.Assert.Equal(objetoEsperado.NrParcelas, objetoDoBanco.NrParcelas);
		Xunit.Assert.Equal(objetoEsperado.NumeroRefCliente, objetoDoBanco.NumeroRefCliente);
		Xunit.Assert.Equal(objetoEsperado.DataDoDocumento, objetoDoBanco.DataDoDocumento);
		Xunit.Assert.Equal(objetoEsperado.DataDoLancamento, objetoDoBanco.DataDoLancamento);
		Xunit.Assert.Equal(objetoEsperado.DataDeVencimento, objetoDoBanco.DataDeVencimento);
		Xunit.Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
		Xunit.Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
		Xunit.Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
		Xunit.Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
		Xunit.Assert.Equal(objetoEsperado.ValorTotal, objetoDoBanco.ValorTotal);
		Xunit.Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
		Xunit.Assert.Equal(objetoEsperado.Endereco, objetoDoBanco.Endereco);
		Xunit.Assert.Equal(objetoEsperado.StatusBoleto, objetoDoBanco.StatusBoleto);
		Xunit.Assert.Equal(objetoEsperado.StatusBoletoServico, objetoDoBanco.StatusBoletoServico);
		Xunit.Assert.Equal(objetoEsperado.StatusDanfe, objetoDoBanco.StatusDanfe);
		Xunit.Assert.Equal(objetoEsperado.StatusDanfeEnum, objetoDoBanco.StatusDanfeEnum);
		Xunit.Assert.Equal(objetoEsperado.StatusXml, objetoDoBanco.StatusXml);
		Xunit.Assert.Equal(objetoEsperado.StatusXmlEnum, objetoDoBanco.StatusXmlEnum);
		Xunit.Assert.Equal(objetoEsperado.BoletoSalvo, objetoDoBanco.BoletoSalvo);
		Xunit.Assert.Equal(objetoEsperado.NrTentativaGerarBoleto, objetoDoBanco.NrTentativaGerarBoleto);
		Xunit.Assert.Equal(objetoEsperado.DanfeImpresso, objetoDoBanco.DanfeImpresso);
		Xunit.Assert.Equal(objetoEsperado.GeracaoAutomaticaBoleto, objetoDoBanco.GeracaoAutomaticaBoleto);
		Xunit.Assert.Equal(objetoEsperado.NrImpressaoNfeNfse, objetoDoBanco.NrImpressaoNfeNfse);
		Xunit.Assert.Equal(objetoEsperado.BoletoGeradoPeloServico, objetoDoBanco.BoletoGeradoPeloServico);
		Xunit.Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
		Xunit.Assert.Equal(objetoEsperado.ValorTotalFc, objetoDoBanco.ValorTotalFc);
		Xunit.Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
		Xunit.Assert.Equal(objetoEsperado.CondicaoDePagamentoCodigo, objetoDoBanco.CondicaoDePagamentoCodigo);
		Xunit.Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
		Xunit.Assert.Equal(objetoEsperado.PagoAteData, objetoDoBanco.PagoAteData);
		Xunit.Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
		Xunit.Assert.Equal(objetoEsperado.DescontoPercentual, objetoDoBanco.DescontoPercentual);
		Xunit.Assert.Equal(objetoEsperado.TipoDeTransporte, objetoDoBanco.TipoDeTransporte);
		Xunit.Assert.Equal(objetoEsperado.NumeroDaRota, objetoDoBanco.NumeroDaRota);
		Xunit.Assert.Equal(objetoEsperado.TipoDeItemServicoId, objetoDoBanco.TipoDeItemServicoId);
		Xunit.Assert.Equal(objetoEsperado.TipoDeItemServicoEnum, objetoDoBanco.TipoDeItemServicoEnum);
		Xunit.Assert.Equal(objetoEsperado.CodigoVendendor, objetoDoBanco.CodigoVendendor);
		Xunit.Assert.Equal(objetoEsperado.ImpostoRetido, objetoDoBanco.ImpostoRetido);
		Xunit.Assert.Equal(objetoEsperado.ConsolidadorCodigo, objetoDoBanco.ConsolidadorCodigo);
		Xunit.Assert.Equal(objetoEsperado.ConsolidadorTipo, objetoDoBanco.ConsolidadorTipo);
		Xunit.Assert.Equal(objetoEsperado.BloqueioDePagamento, objetoDoBanco.BloqueioDePagamento);
		Xunit.Assert.Equal(objetoEsperado.EhBloqueioPagamento, objetoDoBanco.EhBloqueioPagamento);
		Xunit.Assert.Equal(objetoEsperado.ObservacaoAbertura, objetoDoBanco.ObservacaoAbertura);
		Xunit.Assert.Equal(objetoEsperado.ObservacaoEncerramento, objetoDoBanco.ObservacaoEncerramento);
		Xunit.Assert.Equal(objetoEsperado.PdfModelo2122Gerado, objetoDoBanco.PdfModelo2122Gerado);
		// AnexoId is also the value the Service Layer test expects in the AttachmentEntry
		// property.
		Xunit.Assert.Equal(objetoEsperado.AnexoId, objetoDoBanco.AnexoId);
		Xunit.Assert.Equal(objetoEsperado.ContaControle, objetoDoBanco.ContaControle);
		Xunit.Assert.Equal(objetoEsperado.ValorTotalMax, objetoDoBanco.ValorTotalMax);
		Xunit.Assert.Equal(objetoEsperado.NumeroDaFatura, objetoDoBanco.NumeroDaFatura);
		Xunit.Assert.Equal(objetoEsperado.CodigoDoEnderecoDeEntrega, objetoDoBanco.CodigoDoEnderecoDeEntrega);
		Xunit.Assert.Equal(objetoEsperado.NumeroNfeNfse, objetoDoBanco.NumeroNfeNfse);
	}
}
