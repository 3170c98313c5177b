/*
 * Integration tests for the repository of API parameters used by statement configurations, run
 * against a real database table. Each test follows the same order: clear the table, seed rows
 * directly through IBancoDeDadosParaTeste, call the repository, then read the table back and
 * compare. Two forms of test data are used. The row form goes to _banco.Inserir, and the entity
 * form is the expected value. Because Codigo is generated by the database, expected objects copy
 * it from the stored row before comparing, and inserts made through the repository only check that
 * a code was assigned.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// Tests in this xUnit collection share one fixture and do not run in parallel with each other.
/// This matters because they all write to the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsExtratoConfiguracaoParametroApi
{
	/// <summary>
	/// This is the repository under test, resolved from the fixture's service provider.
	/// </summary>
	private readonly ITodosOsExtratoConfiguracaoParametroApi _todosOsExtratoConfiguracaoParametroApi;
	/// <summary>
	/// This test-database helper seeds, clears and reads the table directly, without going through
	/// the repository. The repository's results are compared against what it reads.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;

	private const string TabelaExtratoConfiguracaoParametroApi = "IV_IB_ExtratoConfiguracaoParametroApi";
	private const string NomeDoParametroClientSecret = "client_secret";
	private const string ValorDoParametroClientSecret = "s3cr3t-d0-cl13nt3-api-extrato";
	private const int IdDaCategoriaFiltrada = 71;
	private const int IdDaCategoriaDeOutraCategoria = 72;
	private const int IdDaCategoriaNaoConsultada = 73;
	/// <summary>
	/// This is the lower bound that inserted rows must reach for their generated Codigo. The
	/// adicionar test also passes this value as the category argument.
	/// </summary>
	private const int MenorCodigoGeradoPeloBanco = 1;

	public TesteTodosOsExtratoConfiguracaoParametroApi(TesteFixture fixture)
	{
		_todosOsExtratoConfiguracaoParametroApi = fixture.Provider.GetRequiredService<ITodosOsExtratoConfiguracaoParametroApi>()
			?? throw new Exception("Serviço ITodosOsExtratoConfiguracaoParametroApi não encontrado");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
	}

	[Fact]
	public void Deve_ser_possivel_obter_parametros_de_api_de_configuracao_de_extrato_por_ids_de_categoria()
	{
		// The table is shared with the other tests, so it is emptied first. Otherwise, leftover
		// rows would change the counts asserted below.
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		// Three categories are seeded so that the query must both include the two requested ones
		// and leave out the third (73).
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaNaoConsultada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		var parametroEsperado = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801");
		var parametroDeOutraCategoria = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801");
		// The generated Codigo exists only after insertion, so it is read back by category and
		// copied into the expected entity.
		parametroEsperado.Codigo = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.IdDaCategoria == IdDaCategoriaFiltrada).Codigo;
		parametroDeOutraCategoria.Codigo = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.IdDaCategoria == IdDaCategoriaDeOutraCategoria).Codigo;

		var idsDeCategoria = new List<int> { IdDaCategoriaFiltrada, IdDaCategoriaDeOutraCategoria };
		// Only categories 71 and 72 are requested. A result of 2 therefore shows that the row for
		// 73 was filtered out.
		var parametrosEncontrados = _todosOsExtratoConfiguracaoParametroApi.ObterTodosPor(idsDeCategoria);

		Assert.Equal(2, parametrosEncontrados.Count);
		// Results are matched by category instead of by position, so the test does not rely on the
		// order the repository returns them in.
		ValidarExtratoConfiguracaoParametroApi(parametroEsperado, parametrosEncontrados.First(x => x.IdDaCategoria == IdDaCategoriaFiltrada));
		ValidarExtratoConfiguracaoParametroApi(parametroDeOutraCategoria, parametrosEncontrados.First(x => x.IdDaCategoria == IdDaCategoriaDeOutraCategoria));
	}

	[Fact]
	public void Deve_retornar_lista_vazia_ao_obter_parametros_de_api_de_configuracao_de_extrato_sem_ids_de_categoria()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		// An empty list of ids must give an empty result, even though the table holds a row.
		var parametros = _todosOsExtratoConfiguracaoParametroApi.ObterTodosPor([]);

		Assert.Empty(parametros);
	}

	[Fact]
	public void Deve_ser_possivel_obter_parametros_de_api_de_configuracao_de_extrato_por_id_de_categoria()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		var parametroEsperado = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801");
		parametroEsperado.Codigo = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.IdDaCategoria == IdDaCategoriaFiltrada).Codigo;

		// The single-id overload is checked with a second category present, so Assert.Single
		// proves that the filter applies.
		var parametrosEncontrados = _todosOsExtratoConfiguracaoParametroApi.ObterPor(IdDaCategoriaFiltrada);

		Assert.Single(parametrosEncontrados);
		ValidarExtratoConfiguracaoParametroApi(parametroEsperado, parametrosEncontrados.First());
	}

	[Fact]
	public void Deve_retornar_lista_vazia_ao_obter_parametros_de_api_de_configuracao_de_extrato_de_categoria_sem_registros()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		// Only category 72 exists, so a query for 71 must return nothing and not fail.
		var parametros = _todosOsExtratoConfiguracaoParametroApi.ObterPor(IdDaCategoriaFiltrada);

		Assert.Empty(parametros);
	}

	[Fact]
	public void Deve_ser_possivel_adicionar_parametros_de_api_de_configuracao_de_extrato()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);

		var primeiroParametro = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(MenorCodigoGeradoPeloBanco, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801");
		var segundoParametro = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(MenorCodigoGeradoPeloBanco, NomeDoParametroClientSecret, ValorDoParametroClientSecret);
		var parametros = new List<ExtratoConfiguracaoParametroApi> { primeiroParametro, segundoParametro };

		// Both parameters are added in one call. The table starts empty, so exactly two rows must
		// exist afterwards.
		_todosOsExtratoConfiguracaoParametroApi.Adicionar(parametros);

		var parametrosDoBanco = _banco.ObterTodos<ExtratoConfiguracaoParametroApi>();
		Assert.Equal(2, parametrosDoBanco.Count);
		// Rows are located by Nome because their generated codes are not known in advance.
		ValidarExtratoConfiguracaoParametroApiIncluido(primeiroParametro, parametrosDoBanco.First(x => x.Nome == "client_id"));
		ValidarExtratoConfiguracaoParametroApiIncluido(segundoParametro, parametrosDoBanco.First(x => x.Nome == NomeDoParametroClientSecret));
	}

	[Fact]
	public void Deve_ser_possivel_atualizar_parametros_de_api_de_configuracao_de_extrato()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(1, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		// The entity is read from the table so that it carries its real Codigo. The update then
		// needs that code to find the row to change.
		var parametro = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.Nome == "client_id");
		parametro.Valor = "9e8d7c6b-5a4f-4e3d-8c2b-1a0f9e8d7c6b";
		var parametroEsperado = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(1, "client_id", "9e8d7c6b-5a4f-4e3d-8c2b-1a0f9e8d7c6b");
		parametroEsperado.Codigo = parametro.Codigo;

		// Only Valor differs from the stored row. The check below reads the row again by Codigo
		// and expects the new value, with category and name unchanged.
		_todosOsExtratoConfiguracaoParametroApi.Atualizar([parametro]);

		var parametroAtualizado = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.Codigo == parametro.Codigo);
		ValidarExtratoConfiguracaoParametroApi(parametroEsperado, parametroAtualizado);
	}

	[Fact]
	public void Deve_ser_possivel_remover_parametros_de_api_de_configuracao_de_extrato_por_id_de_categoria()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaFiltrada, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));

		var parametroEsperado = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(IdDaCategoriaDeOutraCategoria, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801");
		parametroEsperado.Codigo = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.IdDaCategoria == IdDaCategoriaDeOutraCategoria).Codigo;

		// Removal by category must delete only the rows of 71. The row of 72 must remain with its
		// original code.
		_todosOsExtratoConfiguracaoParametroApi.RemoverPor(IdDaCategoriaFiltrada);

		var parametrosDoBanco = _banco.ObterTodos<ExtratoConfiguracaoParametroApi>();
		Assert.Single(parametrosDoBanco);
		ValidarExtratoConfiguracaoParametroApi(parametroEsperado, parametrosDoBanco.First());
	}

	[Fact]
	public void Deve_ser_possivel_remover_parametros_de_api_de_configuracao_de_extrato_pela_lista_informada()
	{
		_banco.LimparTabela(TabelaExtratoConfiguracaoParametroApi);
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(1, "client_id", "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801"));
		_banco.Inserir(TabelaExtratoConfiguracaoParametroApi, DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApiParaTeste(1, NomeDoParametroClientSecret, ValorDoParametroClientSecret));

		// Both rows share category 1, so removal by entity list is tested where removal by
		// category could not tell them apart.
		var parametroParaRemover = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.Nome == "client_id");
		var parametroEsperado = DadosDeExtratoConfiguracaoParametroApiParaTeste.ObterExtratoConfiguracaoParametroApi(1, NomeDoParametroClientSecret, ValorDoParametroClientSecret);
		parametroEsperado.Codigo = _banco.ObterPor<ExtratoConfiguracaoParametroApi>(x => x.Nome == NomeDoParametroClientSecret).Codigo;

		// The stored entity is passed with its Codigo. Only the client_id row should go, and the
		// other row keeps its code.
		_todosOsExtratoConfiguracaoParametroApi.RemoverPor([parametroParaRemover]);

		var parametrosDoBanco = _banco.ObterTodos<ExtratoConfiguracaoParametroApi>();
		Assert.Single(parametrosDoBanco);
		ValidarExtratoConfiguracaoParametroApi(parametroEsperado, parametrosDoBanco.First());
	}

	/// <summary>
	/// This is used when the expected Codigo is known, because it was copied from the stored row.
	/// It compares the code exactly and then compares the other fields.
	/// </summary>
	private static void ValidarExtratoConfiguracaoParametroApi(ExtratoConfiguracaoParametroApi objetoEsperado, ExtratoConfiguracaoParametroApi objetoDoBanco)
	{
		Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
		ValidarCamposDoExtratoConfiguracaoParametroApi(objetoEsperado, objetoDoBanco);
	}

	private static void ValidarExtratoConfiguracaoParametroApiIncluido(ExtratoConfiguracaoParametroApi objetoEsperado, ExtratoConfiguracaoParametroApi objetoDoBanco)
	{
		// This is for rows inserted through the repository, where the generated code cannot be
		// predicted. It only requires the code to be at least 1.
		Assert.True(objetoDoBanco.Codigo >= MenorCodigoGeradoPeloBanco);
		ValidarCamposDoExtratoConfiguracaoParametroApi(objetoEsperado, objetoDoBanco);
	}

	/// <summary>
	/// These are the fields shared by both checks. Codigo is left out here so that each caller
	/// decides how strictly to compare it.
	/// </summary>
	private static void ValidarCamposDoExtratoConfiguracaoParametroApi(ExtratoConfiguracaoParametroApi objetoEsperado, ExtratoConfiguracaoParametroApi objetoDoBanco)
	{
		Assert.Equal(objetoEsperado.IdDaCategoria, objetoDoBanco.IdDaCategoria);
		Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
		Assert.Equal(objetoEsperado.Valor, objetoDoBanco.Valor);
	}
}
