using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Flurl.Http.Testing;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

/// <summary>
/// Shares its collection with the other migration and repository tests, so xUnit runs them one
/// after another; they all clear and refill the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeVinculoAnexoSboServiceLayer : IDisposable
{
	private const string TabelaAtc1 = "ATC1";
	private const int CodigoDoAnexoCriado = 777;
	private const int AnexoIdDoLancamentoSemAnexo = 0;
	private const int AnexoIdExistente = 601;
	private const int TransacaoIdDeTeste = 4001;
	private const int ContaPagarIdDeTeste = 5001;
	private const int DocumentoIdDeTeste = 6001;
	private const string IdSessaoFake = "sessao-fake-teste";
	private const string VersaoServiceLayerFake = "1000114";
	private const string UrlBaseFake = "https://sl-fake.local/b1s/v1/";
	private const string bancoDeDadosFake = "TESTDB";
	private const string usuarioFake = "manager";
	private const string senhaFake = "sap@123";
	private const int TempoDeExpiracaoFake = 30;
	private const string ValorConteudoAntigo = "conteudo antigo";

	/// <summary>
	/// Created for each test instance; while it is alive it captures Flurl HTTP calls, so no real
	/// server is reached, and Dispose must release it.
	/// </summary>
	private readonly HttpTest _httpTest;
	private readonly IBancoDeDadosParaTeste _banco;
	private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
	private readonly IControleDeTransacao _controleDeTransacao;
	private readonly MapeamentoCache _mapeamentoCache;

	public TestesDeVinculoAnexoSboServiceLayer(TesteFixture fixture)
	{
		_httpTest = new HttpTest();
		fixture
			.Provider.GetRequiredService<IFabricaDeMigracoes>()
			.RodarTodasMigracoes();
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
		_empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
		_controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
		_mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
		// ATC1 is emptied after the migrations run, so each test starts without attachment rows
		// left by other tests.
		_banco.LimparTabela(TabelaAtc1);
	}

	public void Dispose()
	{
		_httpTest.Dispose();
	}

	/// <summary>
	/// With the version stub reporting a release before 10, linking to an accounting entry must
	/// stop before reading the entry; the Verify matches ObterPor calls with any id list and a null
	/// second argument.
	/// </summary>
	[Fact]
	public void VincularAnexoLcm_nao_deve_vincular_quando_versao_do_sap_for_anterior_a_10()
	{
		var todosOsLancamentoContabilDoSapStub = new Mock<ITodosOsLancamentoContabilDoSap>();
		var todosSboVersionStub = new Mock<ITodosSboVersion>();
		todosSboVersionStub.Setup(x => x.EhSap10OuSuperior()).Returns(false);

		var todosOsAnexosSboSl = ObterRepositorio(
			todosSboVersion: todosSboVersionStub.Object,
			todosOsLancamentoContabilDoSap: todosOsLancamentoContabilDoSapStub.Object
		);

		todosOsAnexosSboSl.VincularAnexoLcm(ObterIdDoDocumentoLcm(), ObterAnexoParaTeste());

		todosOsLancamentoContabilDoSapStub.Verify(
			x => x.ObterPor(It.IsAny<List<int>>(), null),
			Times.Never
		);
	}

	/// <summary>
	/// Same guard for payables: the payable repository stub must not be queried when the version
	/// check returns false.
	/// </summary>
	[Fact]
	public void VincularAnexoContaAPagar_nao_deve_vincular_quando_versao_do_sap_for_anterior_a_10()
	{
		var todosOsContaPagarDoSapStub = new Mock<ITodosOsContaPagarDoSap>();
		var todosSboVersionStub = new Mock<ITodosSboVersion>();
		todosSboVersionStub.Setup(x => x.EhSap10OuSuperior()).Returns(false);

		var todosOsAnexosSboSl = ObterRepositorio(
			todosSboVersion: todosSboVersionStub.Object,
			todosOsLancamentoContabilDoSap: new Mock<ITodosOsLancamentoContabilDoSap>().Object,
			todosOsContaPagarDoSap: todosOsContaPagarDoSapStub.Object
		);

		todosOsAnexosSboSl.VincularAnexoContaAPagar(
			ObterIdDoDocumentoContaAPagar(),
			ObterAnexoParaTeste()
		);

		todosOsContaPagarDoSapStub.Verify(x => x.ObterPor(It.IsAny<List<int>>(), null), Times.Never);
	}

	/// <summary>
	/// Inserts ATC1 row 601, whose source and target paths are the given directory, and writes the
	/// matching anexo_ja_vinculado.txt there with the old content, so the row and the file on disk
	/// agree.
	/// </summary>
	private void CriarAnexoExistenteNoBancoEDisco(string diretorioReal)
	{
		_banco.Inserir(
			TabelaAtc1,
			new Dictionary<string, object?>
			{
				["AbsEntry"] = AnexoIdExistente,
				["srcPath"] = diretorioReal,
				["trgtPath"] = diretorioReal,
				["FileName"] = "anexo_ja_vinculado",
				["FileExt"] = "txt",
			}
		);
		File.WriteAllText(Path.Combine(diretorioReal, "anexo_ja_vinculado.txt"), ValorConteudoAntigo);
	}

	/// <summary>
	/// Queues two JSON answers that HttpTest hands out in request order: first a session with id,
	/// version and timeout, then an AbsoluteEntry of 777 for the next call.
	/// </summary>
	private void ConfigurarRespostaDoServiceLayer()
	{
		_httpTest
			.RespondWithJson(
				new
				{
					SessionId = IdSessaoFake,
					Version = VersaoServiceLayerFake,
					SessionTimeout = TempoDeExpiracaoFake,
				}
			)
			.RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });
	}

	private ITodosSboVersion ObterVersaoSap10OuSuperior()
	{
		var todosSboVersionStub = new Mock<ITodosSboVersion>();
		todosSboVersionStub.Setup(x => x.EhSap10OuSuperior()).Returns(true);
		return todosSboVersionStub.Object;
	}

	/// <summary>
	/// Callers pass the version and journal entry stubs they verify; a missing payable stub becomes
	/// an unconfigured mock, and the document repository is always a new mock.
	/// </summary>
	private TodosOsAnexosSboSl ObterRepositorio(
		ITodosSboVersion todosSboVersion,
		ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
		ITodosOsContaPagarDoSap? todosOsContaPagarDoSap = null
	)
	{
		return new TodosOsAnexosSboSl(
			_empresaDoSapConectada,
			_controleDeTransacao,
			todosSboVersion,
			todosOsContaPagarDoSap ?? new Mock<ITodosOsContaPagarDoSap>().Object,
			todosOsLancamentoContabilDoSap,
			new Mock<ITodosOsDocumentosDoSap>().Object,
			ObterDiretorioAnexoVazio(),
			ObterServiceLayerApiComResposta(),
			_mapeamentoCache
		);
	}

	/// <summary>
	/// Only the document repository is supplied here; the version, payable and journal entry
	/// collaborators are unconfigured loose mocks.
	/// </summary>
	private TodosOsAnexosSboSl ObterRepositorioParaNota(
		ITodosOsDocumentosDoSap todosOsDocumentosDoSap
	)
	{
		return new TodosOsAnexosSboSl(
			_empresaDoSapConectada,
			_controleDeTransacao,
			new Mock<ITodosSboVersion>().Object,
			new Mock<ITodosOsContaPagarDoSap>().Object,
			new Mock<ITodosOsLancamentoContabilDoSap>().Object,
			todosOsDocumentosDoSap,
			ObterDiretorioAnexoVazio(),
			ObterServiceLayerApiComResposta(),
			_mapeamentoCache
		);
	}

	/// <summary>
	/// Every Obter call returns a directory record with an empty destination path.
	/// </summary>
	private ITodosOsDiretorioAnexo ObterDiretorioAnexoVazio()
	{
		var todosOsDiretorioAnexoStub = new Mock<ITodosOsDiretorioAnexo>();
		todosOsDiretorioAnexoStub
			.Setup(x => x.Obter())
			.Returns(new DiretorioAnexo { DiretorioDestinoAnexo = string.Empty });
		return todosOsDiretorioAnexoStub.Object;
	}

	/// <summary>
	/// Returns the same SLConnection, built from the fake URL, database and credentials, for any
	/// connection-string argument; its requests go through Flurl and are answered by _httpTest.
	/// </summary>
	private IServiceLayerApi ObterServiceLayerApiComResposta()
	{
		var serviceLayerApiStub = new Mock<IServiceLayerApi>();
		var slConnection = new SLConnection(
			UrlBaseFake,
			bancoDeDadosFake,
			usuarioFake,
			senhaFake
		);
		serviceLayerApiStub
			.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
			.Returns(slConnection);
		return serviceLayerApiStub.Object;
	}

	/// <summary>
	/// Each id helper returns a one-item list that pairs a document type code with one of the test
	/// id constants.
	/// </summary>
	private List<IdDoDocumento> ObterIdDoDocumentoLcm()
	{
		return [new IdDoDocumento { TipoDoDocumento = 30, DocumentoId = TransacaoIdDeTeste }];
	}

	private List<IdDoDocumento> ObterIdDoDocumentoContaAPagar()
	{
		return [new IdDoDocumento { TipoDoDocumento = 46, DocumentoId = ContaPagarIdDeTeste }];
	}

	private List<IdDoDocumento> ObterIdDoDocumentoNota()
	{
		return [new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = DocumentoIdDeTeste }];
	}

	private static AnexoSbo ObterAnexoParaTeste()
	{
		var anexo = new AnexoSbo();
		anexo.NomeArquivo = "boleto_teste.pdf";
		anexo.ExtensaoArquivo = "pdf";
		anexo.Conteudo = [1, 2, 3];
		return anexo;
	}
}
