/*
 * Runs the same lookups against two ITodosOsAnexosSbo implementations, the DI API one and the
 * Service Layer one, over the ATC1 table of the migrated test database. Both get the fixture's
 * company, transaction control and mapping cache, and unconfigured mocks for every other
 * collaborator. Each theory runs twice through ObterRepositorio. It clears ATC1, sometimes inserts
 * the sample attachment, and checks lookup by code or by file name, including null results for an
 * empty table or for a value with no match.
 */
using System.Data.Common;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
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
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioAnexosSbo
{
	private const string TabelaAtc1 = "ATC1";
	private readonly ITodosOsAnexosSbo _todosOsAnexosSboDiApi;
	private readonly ITodosOsAnexosSbo _todosOsAnexosSboServiceLayer;
	private readonly IBancoDeDadosParaTeste _banco;

	/// <summary>
	/// xUnit creates a new instance for each test, so the migrations run and both repositories are
	/// rebuilt before every test.
	/// </summary>
	public TestesDoRepositorioAnexosSbo(TesteFixture fixture)
	{
		fixture
			.Provider.GetRequiredService<IFabricaDeMigracoes>()
			.RodarTodasMigracoes();

		var empresaDoSapConectada =
			fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
		var controleDeTransacao =
			fixture.Provider.GetRequiredService<IControleDeTransacao>();
		var mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();

		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

		_todosOsAnexosSboDiApi = new TodosOsAnexosSbo(
			empresaDoSapConectada,
			controleDeTransacao,
			new Mock<IUsuarioConectado>().Object,
			new Mock<ITodosSboVersion>().Object,
			new Mock<ITodosOsContaPagarDoSap>().Object,
			new Mock<ITodosOsLancamentoContabilDoSap>().Object,
			new Mock<ITodosOsDiretorioAnexo>().Object,
			mapeamentoCache
		);

		// Takes an ITodosOsDocumentosDoSap and an IServiceLayerApi mock, which the DI API
		// constructor has no slot for, and takes no IUsuarioConectado.
		_todosOsAnexosSboServiceLayer = new TodosOsAnexosSboSl(
			empresaDoSapConectada,
			controleDeTransacao,
			new Mock<ITodosSboVersion>().Object,
			new Mock<ITodosOsContaPagarDoSap>().Object,
			new Mock<ITodosOsLancamentoContabilDoSap>().Object,
			new Mock<ITodosOsDocumentosDoSap>().Object,
			new Mock<ITodosOsDiretorioAnexo>().Object,
			new Mock<IServiceLayerApi>().Object,
			mapeamentoCache
		);
	}

	/// <summary>
	/// Each case runs once with false, which selects the DI API repository, and once with true,
	/// which selects the Service Layer one.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_ser_possivel_obter_anexo_pelo_codigo(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);
		_banco.Inserir(TabelaAtc1, DadosDeAnexoSboParaTeste.ObterAnexoParaTeste());

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		// The assertions expect the sample row from DadosDeAnexoSboParaTeste to carry code 501 and
		// file name boleto_teste.
		var anexo = todosOsAnexosSbo.ObterPor(501);

		Assert.NotNull(anexo);
		Assert.Equal(501, anexo.Codigo);
		Assert.Equal(
			"boleto_teste",
			anexo.NomeArquivo
		);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_ser_possivel_obter_anexo_pelo_nome_do_arquivo(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);
		_banco.Inserir(TabelaAtc1, DadosDeAnexoSboParaTeste.ObterAnexoParaTeste());

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		// Lookup by name uses the name without an extension, the same text that the code test
		// expects in NomeArquivo.
		var anexo = todosOsAnexosSbo.ObterPor("boleto_teste");

		Assert.NotNull(anexo);
		Assert.Equal(501, anexo.Codigo);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_retornar_nulo_quando_anexo_nao_existe(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		var anexo = todosOsAnexosSbo.ObterPor(501);

		Assert.Null(anexo);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_retornar_nulo_quando_anexo_nao_existe_pelo_nome_do_arquivo(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		var anexo = todosOsAnexosSbo.ObterPor("boleto_teste");

		Assert.Null(anexo);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_retornar_nulo_quando_codigo_informado_nao_corresponde_a_nenhum_anexo(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);
		_banco.Inserir(TabelaAtc1, DadosDeAnexoSboParaTeste.ObterAnexoParaTeste());

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		// 999 differs from the inserted 501, so even a filled table must give null and not some
		// other row.
		var anexo = todosOsAnexosSbo.ObterPor(999);

		Assert.Null(anexo);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Deve_retornar_nulo_quando_nome_do_arquivo_informado_nao_corresponde_a_nenhum_anexo(bool viaServiceLayer)
	{
		_banco.LimparTabela(TabelaAtc1);
		_banco.Inserir(TabelaAtc1, DadosDeAnexoSboParaTeste.ObterAnexoParaTeste());

		var todosOsAnexosSbo = ObterRepositorio(viaServiceLayer);

		var anexo = todosOsAnexosSbo.ObterPor("anexo_nunca_vinculado");

		Assert.Null(anexo);
	}

	private ITodosOsAnexosSbo ObterRepositorio(bool viaServiceLayer)
	{
		return viaServiceLayer ? _todosOsAnexosSboServiceLayer : _todosOsAnexosSboDiApi;
	}
}
