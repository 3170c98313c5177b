/*
 * Runs Incluir of the formatted-search service against a real test database while a mocked Service
 * Layer HTTP server answers its calls. Each test empties the CSHS, OUQR and OQCN tables and builds
 * a fresh environment. In that environment the mocked IServiceLayerApi hands the service an
 * SLConnection aimed at the mock server. The test then seeds the rows that should already exist
 * and sets up the HTTP replies. After Incluir runs, it asserts that no exception was thrown. It
 * then counts logged requests by path and method to see which categories, user queries and
 * formatted searches were created by POST or updated by PATCH.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using B1SLayer;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using WireMock.Matchers;
using WireMock.RequestBuilders;
using WireMock.ResponseBuilders;
using Xunit;
using TransacoesSbo = MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada.TodasAsConsultaFormatadaDoSapSl;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ConsultasFormatada
{
	/// <summary>
	/// xUnit does not run tests in one collection in parallel with each other. That matters here
	/// because every test clears and seeds the same shared tables.
	/// </summary>
	[Collection("TestesMigracoesERepositorios")]
	public class TesteTodasAsConsultaFormatadaDoSapSl
	{
		/// <summary>
		/// These are the tables LimparTabelas empties; any row seeded in them is what Incluir is
		/// expected to find and reuse instead of creating.
		/// </summary>
		private const string TabelaCshs = "CSHS";
		private const string TabelaOuqr = "OUQR";
		private const string TabelaOqcn = "OQCN";

		/// <summary>
		/// ContarRequisicoes prefixes this to a resource name to get the exact logged path, for
		/// example "/b1s/v1/QueryCategories".
		/// </summary>
		private const string CaminhoBaseDoServiceLayer = "/b1s/v1/";
		private const string RecursoCategorias = "QueryCategories";
		private const string RecursoQueries = "UserQueries";
		private const string RecursoConsultas = "FormattedSearches";

		/// <summary>
		/// These strings are compared exactly with the logged request method.
		/// </summary>
		private const string MetodoPost = "POST";
		private const string MetodoPatch = "PATCH";
		/// <summary>
		/// The mock answers creation POSTs with 201 and the PATCH update with 204.
		/// </summary>
		private const int StatusCriado = 201;
		private const int StatusSemConteudo = 204;

		/// <summary>
		/// These are only handed to the SLConnection that points at the mock server.
		/// </summary>
		private const string BancoDeDadosFicticio = "TESTDB";
		private const string UsuarioFicticioDoServiceLayer = "manager";
		private const string SenhaFicticiaDoServiceLayer = "senha-teste";

		private readonly IBancoDeDadosParaTeste _banco;
		private readonly IControleDeTransacao _controleDeTransacao;
		private readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada _empresaDoSapConectada;
		private readonly MapeamentoCache _mapeamentoCache;

		/// <summary>
		/// Resolves the database helper, transaction control, connected company and mapping cache
		/// from the fixture's provider. The HTTP mock, by contrast, is built separately per test in
		/// CriarAmbiente.
		/// </summary>
		public TesteTodasAsConsultaFormatadaDoSapSl(TesteFixture fixture)
		{
			_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
			_controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
			_empresaDoSapConectada = fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>();
			_mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
		}

		/// <summary>
		/// Each test calls this first, so rows seeded by an earlier test cannot make Incluir reuse
		/// a category, query or formatted search the current test did not expect.
		/// </summary>
		private void LimparTabelas()
		{
			_banco.LimparTabela(TabelaCshs);
			_banco.LimparTabela(TabelaOuqr);
			_banco.LimparTabela(TabelaOqcn);
		}

		/// <summary>
		/// Every call creates a new mock server and a new service. The Moq setup returns the same
		/// SLConnection for any IDbConnectionStringApi argument.
		/// </summary>
		private Ambiente CriarAmbiente()
		{
			var mockServer = new ServiceLayerMockServer();

			var serviceLayerApi = new Mock<MeldeVel.Dominio.ContextoDaAplicacao.IServiceLayerApi>();
			serviceLayerApi
				.Setup(x => x.ObterServiceLayer(It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionStringApi>()))
				.Returns(new SLConnection(
					mockServer.ServiceLayerRoot,
					BancoDeDadosFicticio,
					UsuarioFicticioDoServiceLayer,
					SenhaFicticiaDoServiceLayer));

			// Only the Service Layer API is mocked. Transaction control, the company and the cache
			// come from DI, so Incluir's lookups of existing rows hit the test database.
			var servico = new TransacoesSbo(_controleDeTransacao, _empresaDoSapConectada, serviceLayerApi.Object, _mapeamentoCache);

			return new Ambiente
			{
				MockServer = mockServer,
				Servico = servico
			};
		}

		/// <summary>
		/// Matches path and method exactly. For example, recurso "FormattedSearches(99)" with
		/// "PATCH" counts requests to "/b1s/v1/FormattedSearches(99)".
		/// </summary>
		private static int ContarRequisicoes(Ambiente ambiente, string recurso, string metodo)
		{
			return ambiente.MockServer.Server.LogEntries.Count(l =>
				l.RequestMessage.Path == CaminhoBaseDoServiceLayer + recurso &&
				l.RequestMessage.Method == metodo);
		}

		/// <summary>
		/// Uses a WireMock scenario so one path gives two different replies, both with status 201.
		/// The first POST gets corpoDaPrimeiraTentativa and moves the state to "TentativaRefeita";
		/// later POSTs get corpoDaSegundaTentativa. The scenario name is fixed, so two resources
		/// set up this way on one server would share a single state.
		/// </summary>
		private static void ConfigurarRespostaEmDuasTentativas(Ambiente ambiente, string recurso, object corpoDaPrimeiraTentativa, object corpoDaSegundaTentativa)
		{
			var requestQuery = Request.Create()
				.WithPath(CaminhoBaseDoServiceLayer + recurso)
				.UsingPost();

			// This mapping sets no WhenStateIs, so it serves the request made before the state
			// changes, then switches the state.
			ambiente.MockServer.Server
				.Given(requestQuery)
				.InScenario("RetentativaAposIdInvalido")
				.WillSetStateTo("TentativaRefeita")
				.RespondWith(Response.Create()
					.WithStatusCode(TesteTodasAsConsultaFormatadaDoSapSl.StatusCriado)
					.WithHeader("Content-Type", "application/json")
					.WithBodyAsJson(corpoDaPrimeiraTentativa));

			// This mapping matches only after the first reply has moved the state.
			ambiente.MockServer.Server
				.Given(requestQuery)
				.InScenario("RetentativaAposIdInvalido")
				.WhenStateIs("TentativaRefeita")
				.RespondWith(Response.Create()
					.WithStatusCode(TesteTodasAsConsultaFormatadaDoSapSl.StatusCriado)
					.WithHeader("Content-Type", "application/json")
					.WithBodyAsJson(corpoDaSegundaTentativa));
		}

		[Fact]
		public void Incluir_deve_criar_categoria_query_e_consulta_quando_nada_existe_ainda()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			// The response bodies carry the new category id (AbsEntry 10) and query id (QueryId
			// 20). The formatted-search POST is answered with no body.
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoCategorias, StatusCriado, new { AbsEntry = 10 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoQueries, StatusCriado, new { QueryId = 20 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			// A single form id, "139", so exactly one formatted-search POST is expected.
			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_NOVA",
				categoria: "CAT_NOVA",
				nomeDoCampo: "U_Campo1",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: new List<string> { "139" });

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoCategorias, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoQueries, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_reaproveitar_categoria_e_query_existentes_e_criar_apenas_a_consulta()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			// Seeds category 10 "CAT_EXISTENTE" and query 20 in category 10, "QRY_EXISTENTE",
			// matching the input's categoria and nome. No POST is expected for either, and the
			// mock is given no reply for those resources.
			_banco.Inserir(TabelaOqcn, DadosDeConsultaFormatadaParaTeste.ObterLinhaOqcn(10, "CAT_EXISTENTE"));
			_banco.Inserir(TabelaOuqr, DadosDeConsultaFormatadaParaTeste.ObterLinhaOuqr(20, 10, "QRY_EXISTENTE"));
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_EXISTENTE",
				categoria: "CAT_EXISTENTE",
				nomeDoCampo: "U_Campo2",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: new List<string> { "139" });

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(0, ContarRequisicoes(ambiente, RecursoCategorias, MetodoPost));
			Assert.Equal(0, ContarRequisicoes(ambiente, RecursoQueries, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_atualizar_a_consulta_formatada_quando_ja_existe_registro_no_form_e_campo()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			_banco.Inserir(TabelaOqcn, DadosDeConsultaFormatadaParaTeste.ObterLinhaOqcn(10, "CAT_EXISTENTE"));
			_banco.Inserir(TabelaOuqr, DadosDeConsultaFormatadaParaTeste.ObterLinhaOuqr(20, 10, "QRY_EXISTENTE"));
			// Seeds a CSHS row 99 for form "139" and field "U_Campo2" pointing at query 20,
			// matching the input. Incluir is expected to PATCH that entry rather than POST a new
			// one.
			_banco.Inserir(TabelaCshs, DadosDeConsultaFormatadaParaTeste.ObterLinhaCshs(99, "139", "U_Campo2", 20));

			// Interpolation gives "FormattedSearches(99)". The same string sets up the mock reply
			// and counts the PATCH.
			string caminhoDoPatch = $"{RecursoConsultas}({99})";
			ambiente.MockServer.ConfigurarResposta(MetodoPatch, caminhoDoPatch, StatusSemConteudo, null);

			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_EXISTENTE",
				categoria: "CAT_EXISTENTE",
				nomeDoCampo: "U_Campo2",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: new List<string> { "139" });

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(1, ContarRequisicoes(ambiente, caminhoDoPatch, MetodoPatch));
			Assert.Equal(0, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_criar_uma_consulta_para_cada_formulario_id_informado()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			_banco.Inserir(TabelaOqcn, DadosDeConsultaFormatadaParaTeste.ObterLinhaOqcn(10, "CAT_EXISTENTE"));
			_banco.Inserir(TabelaOuqr, DadosDeConsultaFormatadaParaTeste.ObterLinhaOuqr(20, 10, "QRY_EXISTENTE"));
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			// With two ids, the assertion expects one formatted-search POST per id, so 2.
			var formIds = new List<string> { "139", "140" };
			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_EXISTENTE",
				categoria: "CAT_EXISTENTE",
				nomeDoCampo: "U_Campo3",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: formIds);

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(formIds.Count, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_reaproveitar_categoria_existente_e_criar_apenas_a_query_quando_ela_nao_existe()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			// Only the category exists, so the expected counts are 0 category POSTs and 1 query
			// POST.
			_banco.Inserir(TabelaOqcn, DadosDeConsultaFormatadaParaTeste.ObterLinhaOqcn(10, "CAT_EXISTENTE"));
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoQueries, StatusCriado, new { QueryId = 20 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_NOVA",
				categoria: "CAT_EXISTENTE",
				nomeDoCampo: "U_Campo4",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: null);

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(0, ContarRequisicoes(ambiente, RecursoCategorias, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoQueries, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_reconsultar_a_query_quando_service_layer_retorna_id_invalido_na_primeira_tentativa()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			_banco.Inserir(TabelaOqcn, DadosDeConsultaFormatadaParaTeste.ObterLinhaOqcn(10, "CAT_EXISTENTE"));

			// The first query POST returns QueryId 0 and the second returns 20. The assertion of 2
			// query POSTs shows that Incluir does not stop on an id of 0 but POSTs again before
			// creating the formatted search.
			ConfigurarRespostaEmDuasTentativas(
				ambiente,
				RecursoQueries,
				corpoDaPrimeiraTentativa: new { QueryId = 0 },
				corpoDaSegundaTentativa: new { QueryId = 20 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_NOVA",
				categoria: "CAT_EXISTENTE",
				nomeDoCampo: "U_Campo5",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: null);

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(2, ContarRequisicoes(ambiente, RecursoQueries, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		[Fact]
		public void Incluir_deve_reconsultar_a_categoria_quando_service_layer_retorna_id_invalido_na_primeira_tentativa()
		{
			LimparTabelas();
			using var ambiente = CriarAmbiente();

			// Same as the query case, but for categories: AbsEntry 0 first, then 10. Two category
			// POSTs are expected, then one formatted search.
			ConfigurarRespostaEmDuasTentativas(
				ambiente,
				RecursoCategorias,
				corpoDaPrimeiraTentativa: new { AbsEntry = 0 },
				corpoDaSegundaTentativa: new { AbsEntry = 10 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoQueries, StatusCriado, new { QueryId = 20 });
			ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoConsultas, StatusCriado, null);

			var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
				nome: "QRY_NOVA",
				categoria: "CAT_NOVA",
				nomeDoCampo: "U_Campo6",
				querySql: "SELECT \"CardCode\" FROM OCRD",
				formularioIds: null);

			var exception = Record.Exception(() => ambiente.Servico.Incluir(consultaFormatadaSap));

			Assert.Null(exception);
			Assert.Equal(2, ContarRequisicoes(ambiente, RecursoCategorias, MetodoPost));
			Assert.Equal(1, ContarRequisicoes(ambiente, RecursoConsultas, MetodoPost));
		}

		/// <summary>
		/// Groups the mock server and service so that using var disposes the server at the end of
		/// each test. CriarAmbiente sets both properties, which is why the null! initialisers never
		/// leak out.
		/// </summary>
		private sealed class Ambiente : IDisposable
		{
			public ServiceLayerMockServer MockServer { get; set; } = null!;

			public TransacoesSbo Servico { get; set; } = null!;

			public void Dispose()
			{
				// The ?. makes Dispose a no-op if MockServer was never assigned.
				MockServer?.Dispose();
			}
		}
	}
}
