/*
 * Integration tests for ITodosOsVendedoresSap against a real test database. Each read test clears
 * and reseeds the OSLP table through IBancoDeDadosParaTeste. It then calls ObterTodos or one of
 * the two ObterPor overloads with a null EmpresaLocal, one naming the company database, or one
 * with no database, and compares the result field by field with DadosDeVendedorSapParaTeste's
 * expected objects. Pointing the repository at the addon database, which lacks the SAP tables,
 * must throw with OSLP in the message. The last test calls the repository's non-public
 * DefinirExtrutura through reflection and checks the linq2db mapping it builds for VendedorSap.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Vendedores;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Vendedores
{
	/// <summary>
	/// xUnit runs test classes in the same collection one after another, which matters because
	/// these tests clear and refill a shared table.
	/// </summary>
	[Collection("TestesMigracoesERepositorios")]
	public class TesteTodosOsVendedoresSap
	{
		#region Constantes

		/// <summary>
		/// Used to clear and seed the table, and expected both in error messages and as the mapped
		/// table name.
		/// </summary>
		private const string TabelaDeVendedor = "OSLP";
		/// <summary>
		/// Looked up by name through reflection, so renaming the method leaves the lookup null and
		/// the mapping test fails at the call.
		/// </summary>
		private const string MetodoDeDefinicaoDaEstrutura = "DefinirExtrutura";

		#endregion Constantes

		#region Campos

		private readonly ITodosOsVendedoresSap _todosOsVendedoresSap;
		private readonly IBancoDeDadosParaTeste _banco;
		/// <summary>
		/// Two databases from the same connection settings: the company one holds OSLP, the addon
		/// one is used where the SAP tables must be missing.
		/// </summary>
		private readonly string _bancoDeDadosDaEmpresa;
		private readonly string _bancoDeDadosSemAsTabelasDoSap;

		#endregion Campos

		#region Construtores

		/// <summary>
		/// xUnit builds a new instance for every test, so migrations run before each test and the
		/// tables exist before any seeding.
		/// </summary>
		public TesteTodosOsVendedoresSap(TesteFixture fixture) {
			fixture
				.Provider
				.GetRequiredService<IFabricaDeMigracoes>()
				.RodarTodasMigracoes();

			_todosOsVendedoresSap = fixture.Provider.GetRequiredService<ITodosOsVendedoresSap>();
			_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

			IDbConnectionString connectionString = fixture.Provider.GetRequiredService<IDbConnectionString>();
			_bancoDeDadosDaEmpresa = connectionString.CompanyDb;
			_bancoDeDadosSemAsTabelasDoSap = connectionString.BancoDeDadosDoAddon;
		}

		#endregion Construtores

		#region Testes - ObterTodos(EmpresaLocal)

		/// <summary>
		/// With no EmpresaLocal the repository must still find all three seeded sellers, the same
		/// result as naming the company database.
		/// </summary>
		[Fact]
		public void Deve_obter_todos_os_vendedores_do_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_for_informada() {
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = DadosDeVendedorSapParaTeste.ObterTodosOsVendedoresEsperados();

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterTodos(empresaLocal: null);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_obter_todos_os_vendedores_do_banco_de_dados_da_empresa_local_informada() {
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = DadosDeVendedorSapParaTeste.ObterTodosOsVendedoresEsperados();
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterTodos(empresaLocal);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_obter_todos_os_vendedores_do_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_possuir_banco_de_dados() {
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = DadosDeVendedorSapParaTeste.ObterTodosOsVendedoresEsperados();
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(null);

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterTodos(empresaLocal);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_retornar_vazio_ao_obter_todos_os_vendedores_com_a_tabela_de_vendedores_vazia() {
			// Cleared but not reseeded, so an empty table must give an empty list rather than null
			// or an error.
			_banco.LimparTabela(TabelaDeVendedor);

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterTodos(empresaLocal: null);

			Assert.Empty(vendedoresDoBanco);
		}

		[Fact]
		public void Deve_estourar_ao_obter_todos_os_vendedores_de_uma_empresa_local_cujo_banco_de_dados_nao_possui_as_tabelas_do_sap() {
			// No seeding is needed: the query must fail before reading rows. Any exception type
			// passes, as long as its message names OSLP.
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

			Exception erro = Assert.ThrowsAny<Exception>(() => _todosOsVendedoresSap.ObterTodos(empresaLocal));

			Assert.Contains(TabelaDeVendedor, erro.Message);
		}

		#endregion Testes - ObterTodos(EmpresaLocal)

		#region Testes - ObterPor(List<int> codigos, EmpresaLocal)

		[Fact]
		public void Deve_obter_somente_os_vendedores_dos_codigos_informados() {
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = new List<VendedorSap> {
				DadosDeVendedorSapParaTeste.ObterVendedorAtivo(),
				DadosDeVendedorSapParaTeste.ObterVendedorInativo()
			};
			List<int> codigosParaConsulta = new List<int> {
				DadosDeVendedorSapParaTeste.CodigoDoVendedorAtivo,
				DadosDeVendedorSapParaTeste.CodigoDoVendedorInativo
			};

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterPor(codigosParaConsulta, empresaLocal: null);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_obter_os_vendedores_dos_codigos_informados_no_banco_de_dados_da_empresa_local_informada() {
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = new List<VendedorSap> {
				DadosDeVendedorSapParaTeste.ObterVendedorRegional()
			};
			List<int> codigosParaConsulta = new List<int> {
				DadosDeVendedorSapParaTeste.CodigoDoVendedorRegional
			};
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterPor(codigosParaConsulta, empresaLocal);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_obter_os_vendedores_dos_codigos_informados_no_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_possuir_banco_de_dados() {
			// The inactive seller is expected back, so the code lookup must not filter on the
			// active flag.
			SemearVendedores();
			List<VendedorSap> vendedoresEsperados = new List<VendedorSap> {
				DadosDeVendedorSapParaTeste.ObterVendedorInativo()
			};
			List<int> codigosParaConsulta = new List<int> {
				DadosDeVendedorSapParaTeste.CodigoDoVendedorInativo
			};
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(null);

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterPor(codigosParaConsulta, empresaLocal);

			ValidarVendedores(vendedoresEsperados, vendedoresDoBanco);
		}

		[Fact]
		public void Deve_retornar_vazio_ao_obter_vendedores_por_uma_lista_de_codigos_vazia() {
			SemearVendedores();
			// An empty code list must give no sellers rather than every seeded seller.
			List<int> codigosVazios = new List<int>();

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterPor(codigosVazios, empresaLocal: null);

			Assert.Empty(vendedoresDoBanco);
		}

		[Fact]
		public void Deve_retornar_vazio_ao_obter_vendedores_por_codigos_inexistentes() {
			SemearVendedores();
			// -1 matches no seeded row, so the result must be empty rather than an error.
			List<int> codigosInexistentes = new List<int> {
				DadosDeVendedorSapParaTeste.CodigoDeVendedorInexistente
			};

			List<VendedorSap> vendedoresDoBanco = _todosOsVendedoresSap.ObterPor(codigosInexistentes, empresaLocal: null);

			Assert.Empty(vendedoresDoBanco);
		}

		[Fact]
		public void Deve_estourar_ao_obter_vendedores_por_codigos_de_uma_empresa_local_cujo_banco_de_dados_nao_possui_as_tabelas_do_sap() {
			List<int> codigos = new List<int> { DadosDeVendedorSapParaTeste.CodigoDoVendedorAtivo };
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

			Exception erro = Assert.ThrowsAny<Exception>(() => _todosOsVendedoresSap.ObterPor(codigos, empresaLocal));

			Assert.Contains(TabelaDeVendedor, erro.Message);
		}

		#endregion Testes - ObterPor(List<int> codigos, EmpresaLocal)

		#region Testes - ObterPor(int codigo, EmpresaLocal)

		[Fact]
		public void Deve_obter_o_vendedor_pelo_codigo() {
			SemearVendedores();
			VendedorSap vendedorEsperado = DadosDeVendedorSapParaTeste.ObterVendedorInativo();

			// The single-code overload also returns inactive sellers; code 2 is seeded with "N"
			// and must come back with Ativo false.
			VendedorSap vendedorDoBanco = _todosOsVendedoresSap.ObterPor(DadosDeVendedorSapParaTeste.CodigoDoVendedorInativo, empresaLocal: null);

			ValidarVendedorSap(vendedorEsperado, vendedorDoBanco);
		}

		[Fact]
		public void Deve_obter_o_vendedor_pelo_codigo_no_banco_de_dados_da_empresa_local_informada() {
			SemearVendedores();
			VendedorSap vendedorEsperado = DadosDeVendedorSapParaTeste.ObterVendedorAtivo();
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

			VendedorSap vendedorDoBanco = _todosOsVendedoresSap.ObterPor(DadosDeVendedorSapParaTeste.CodigoDoVendedorAtivo, empresaLocal);

			ValidarVendedorSap(vendedorEsperado, vendedorDoBanco);
		}

		[Fact]
		public void Deve_obter_o_vendedor_pelo_codigo_no_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_possuir_banco_de_dados() {
			SemearVendedores();
			VendedorSap vendedorEsperado = DadosDeVendedorSapParaTeste.ObterVendedorRegional();
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(null);

			VendedorSap vendedorDoBanco = _todosOsVendedoresSap.ObterPor(DadosDeVendedorSapParaTeste.CodigoDoVendedorRegional, empresaLocal);

			ValidarVendedorSap(vendedorEsperado, vendedorDoBanco);
		}

		[Fact]
		public void Deve_retornar_nulo_ao_obter_o_vendedor_por_um_codigo_inexistente() {
			SemearVendedores();

			VendedorSap vendedorDoBanco = _todosOsVendedoresSap.ObterPor(
				DadosDeVendedorSapParaTeste.CodigoDeVendedorInexistente,
				empresaLocal: null
			);

			// A missing code gives null rather than an exception.
			Assert.Null(vendedorDoBanco);
		}

		[Fact]
		public void Deve_estourar_ao_obter_o_vendedor_pelo_codigo_de_uma_empresa_local_cujo_banco_de_dados_nao_possui_as_tabelas_do_sap() {
			EmpresaLocal empresaLocal = DadosDeVendedorSapParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

			Exception erro = Assert.ThrowsAny<Exception>(() => _todosOsVendedoresSap.ObterPor(
				DadosDeVendedorSapParaTeste.CodigoDoVendedorAtivo,
				empresaLocal
			));

			Assert.Contains(TabelaDeVendedor, erro.Message);
		}

		#endregion Testes - ObterPor(int codigo, EmpresaLocal)

		#region Testes - DefinirExtrutura(FluentMappingBuilder)

		[Fact]
		public void Deve_manter_o_mapeamento_por_atributos_do_vendedor_ao_definir_a_estrutura() {
			// A new schema keeps this check apart from any mapping the application configures
			// elsewhere.
			MappingSchema schema = new MappingSchema();
			FluentMappingBuilder fluentBuilder = new FluentMappingBuilder(schema);

			MethodInfo? metodoDeDefinicaoDaEstrutura = typeof(TodosOsVendedoresSap).GetMethod(
				MetodoDeDefinicaoDaEstrutura,
				BindingFlags.NonPublic | BindingFlags.Instance
			);
			metodoDeDefinicaoDaEstrutura!.Invoke(_todosOsVendedoresSap, new object[] { fluentBuilder });
			// Build applies the fluent configuration to the schema; without it the descriptor
			// would not reflect what DefinirExtrutura set.
			fluentBuilder.Build();

			EntityDescriptor descritor = schema.GetEntityDescriptor(typeof(VendedorSap));
			Assert.Equal(TabelaDeVendedor, descritor.TableName);
			// Codigo must be both primary key and identity, mapped to SlpCode.
			Assert.True(ObterColuna(descritor, nameof(VendedorSap.Codigo)).IsPrimaryKey);
			Assert.True(ObterColuna(descritor, nameof(VendedorSap.Codigo)).IsIdentity);
			Assert.Equal(DadosDeVendedorSapParaTeste.ColunaCodigo, ObterColuna(descritor, nameof(VendedorSap.Codigo)).ColumnName);
			Assert.Equal(DadosDeVendedorSapParaTeste.ColunaNome, ObterColuna(descritor, nameof(VendedorSap.Nome)).ColumnName);
			Assert.Equal(
				DadosDeVendedorSapParaTeste.ColunaCodigoAtivo,
				ObterColuna(descritor, nameof(VendedorSap.CodigoAtivo)).ColumnName
			);
			// Ativo must not be a mapped column, so only CodigoAtivo is read from Active.
			Assert.DoesNotContain(
				descritor.Columns,
				coluna => coluna.MemberName == nameof(VendedorSap.Ativo)
			);
		}

		#endregion Testes - DefinirExtrutura(FluentMappingBuilder)

		#region Métodos privados

		/// <summary>
		/// Semeia 3 vendedores na tabela do SAP: 1 ativo, 1 inativo e 1 ativo estando na regional.
		///
		/// CODIGOS DOS VENDEDORES INSERIDOS
		///		01 - Ativo
		///		02 - Inativo
		///		03 - Ativo na regional
		/// </summary>
		private void SemearVendedores() {
			// Seeding always inserts the three rows in fixture order: codes 1, 2 and 3.
			List<Dictionary<string, object>> vendedores = DadosDeVendedorSapParaTeste.ObterVendedoresParaTeste();

			// Clearing first keeps repeated seeding from duplicating codes and removes rows left
			// by earlier tests.
			_banco.LimparTabela(TabelaDeVendedor);
			_banco.Inserir(TabelaDeVendedor, vendedores[0]);
			_banco.Inserir(TabelaDeVendedor, vendedores[1]);
			_banco.Inserir(TabelaDeVendedor, vendedores[2]);
		}

		/// <summary>
		/// Single throws if the member is not mapped or is mapped more than once, so a broken
		/// mapping fails here.
		/// </summary>
		private static ColumnDescriptor ObterColuna(EntityDescriptor descritor, string propriedade) {
			return descritor.Columns.Single(coluna => coluna.MemberName == propriedade);
		}

		/// <summary>
		/// Valida se os dados da lista do banco correspondem à lista de vendedores esperados, verificando cada uma de suas propriedades.
		/// </summary>
		private void ValidarVendedores(List<VendedorSap> vendedoresEsperados, List<VendedorSap> vendedoresDoBanco) {
			// Counts are checked first, so extra rows fail; First then throws if an expected code
			// is missing, and order does not matter.
			Assert.Equal(vendedoresEsperados.Count, vendedoresDoBanco.Count);
			foreach (VendedorSap vendedorEsperado in vendedoresEsperados) {
				VendedorSap vendedorDoBanco = vendedoresDoBanco.First(vendedor => vendedor.Codigo == vendedorEsperado.Codigo);
				ValidarVendedorSap(vendedorEsperado, vendedorDoBanco);
			}
		}

		/// <summary>
		/// Valida se os dados do objeto C# correspondem ao esperado, verificando cada uma de suas propriedades.
		/// </summary>
		private void ValidarVendedorSap(VendedorSap objetoEsperado, VendedorSap objetoDoBanco) {
			// Comparing both CodigoAtivo and Ativo checks the raw flag and the bool the repository
			// gives for it.
			Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
			Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
			Assert.Equal(objetoEsperado.CodigoAtivo, objetoDoBanco.CodigoAtivo);
			Assert.Equal(objetoEsperado.Ativo, objetoDoBanco.Ativo);
		}

		#endregion Métodos privados
	}
}
