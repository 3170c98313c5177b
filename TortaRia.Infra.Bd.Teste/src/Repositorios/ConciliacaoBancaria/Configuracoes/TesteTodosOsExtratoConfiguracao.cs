/*
 * Integration tests that run the ITodosOsExtratoConfiguracao repository against a real database
 * table of bank statement configurations. Each test first clears the table and seeds rows through
 * IBancoDeDadosParaTeste, which bypasses the repository. It then calls one repository method and
 * checks the outcome, either by reading back through the same helper or by inspecting the returned
 * objects. Expected objects come from DadosDeExtratoConfiguracaoParaTeste. Their Id is copied from
 * the stored row, because the database generates it and ValidarExtratoConfiguracao compares Id
 * along with every other field.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// Tests in one xUnit collection run one after another, not in parallel. This matters because every
/// test here empties the same table before seeding it, so parallel runs would corrupt each other's
/// data.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsExtratoConfiguracao
{
	/// <summary>
	/// The repository under test. Only the Act step of each test goes through it, so a fault shows
	/// up in the method being tested and not in the setup.
	/// </summary>
	private readonly ITodosOsExtratoConfiguracao _todosOsExtratoConfiguracao;
	/// <summary>
	/// Helper that writes and reads the table directly. Seeding and verifying through it keeps the
	/// result independent of the repository's own read and write code.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;
	/// <summary>
	/// Table that every test clears and seeds. It must match the table the repository reads and
	/// writes, or the seeded rows would be invisible to it.
	/// </summary>
	private const string TabelaExtratoConfiguracao = "IV_IB_ExtratoConfiguracao";
	/// <summary>
	/// Bank code for the second seeded row. Its rows are told apart from the "001" rows by
	/// BancoCodigo.
	/// </summary>
	private const string CodigoDoItau = "341";
	/// <summary>
	/// Certificate value the certificate filters search for. It differs from
	/// CertificadoApiDeOutraConfiguracao, so a filter that ignored the value would return the extra
	/// row and fail Assert.Single or Assert.False.
	/// </summary>
	private const int CertificadoApiFiltrado = 11;
	private const int CertificadoApiDeOutraConfiguracao = 12;

	/// <summary>
	/// xUnit creates a new instance for every test, so this constructor runs before each one and
	/// takes its services from the collection's shared TesteFixture provider.
	/// </summary>
	public TesteTodosOsExtratoConfiguracao(TesteFixture fixture)
	{
		_todosOsExtratoConfiguracao = fixture.Provider.GetRequiredService<ITodosOsExtratoConfiguracao>() ?? throw new Exception("Serviço ITodosOsExtratoConfiguracao não encontrado");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
	}

	#region Inclusao

	/// <summary>
	/// Incluir must store the object and return the generated Id of the new row.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_incluir_configuracao_de_extrato()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		// ObterExtratoConfiguracao builds the domain object passed to the repository and used as
		// the expectation. The ...ParaTeste variant used elsewhere builds the value that
		// _banco.Inserir receives.
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");

		//Act
		int idSalvo = _todosOsExtratoConfiguracao.Incluir(configuracaoEsperada);
		// The row is located by BancoCodigo, not by the returned Id. This way a wrong return value
		// is caught by the Id comparison below instead of hiding the stored row.
		ExtratoConfiguracao configuracaoDoBanco = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;

		//Assert
		configuracaoEsperada.Id = idSalvo;
		// The Id is set on the expected object only after Incluir returns. So the comparison
		// passes only if the returned Id equals the Id of the row actually written.
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracaoDoBanco);
	}

	#endregion

	#region Obtencoes

	/// <summary>
	/// Two rows are seeded, so ObterPor(int) has to pick the right one by Id rather than just
	/// returning the only row.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_configuracao_de_extrato_por_id()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		// Ids are generated on insert, so the seeded row is read back to learn its Id before the
		// expectation is built.
		ExtratoConfiguracao configuracaoSalva = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada.Id = configuracaoSalva.Id;

		//Act
		ExtratoConfiguracao configuracaoDoBanco = _todosOsExtratoConfiguracao.ObterPor(configuracaoSalva.Id)!;

		//Assert
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracaoDoBanco);
	}

	/// <summary>
	/// One row is seeded first, so a null result proves -1 matched no row, rather than coming from
	/// an empty table.
	/// </summary>
	[Fact]
	public void Deve_retornar_nulo_ao_obter_configuracao_de_extrato_por_id_inexistente()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));

		//Act
		ExtratoConfiguracao? configuracaoObtida = _todosOsExtratoConfiguracao.ObterPor(-1);

		//Assert
		Assert.Null(configuracaoObtida);
	}

	/// <summary>
	/// Two rows with different bank codes are seeded, so ObterPor(string) must filter on
	/// BancoCodigo "341" and not return the "001" row.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_configuracao_de_extrato_por_banco()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoSalva = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == CodigoDoItau)!;
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada.Id = configuracaoSalva.Id;

		//Act
		ExtratoConfiguracao configuracaoDoBanco = _todosOsExtratoConfiguracao.ObterPor(CodigoDoItau)!;

		//Assert
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracaoDoBanco);
	}

	/// <summary>
	/// Only "001" is seeded, so looking up "341" must give null while the table is not empty.
	/// </summary>
	[Fact]
	public void Deve_retornar_nulo_ao_obter_configuracao_de_extrato_por_banco_inexistente()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));

		//Act
		ExtratoConfiguracao? configuracaoObtida = _todosOsExtratoConfiguracao.ObterPor(CodigoDoItau);

		//Assert
		Assert.Null(configuracaoObtida);
	}

	/// <summary>
	/// ObterTodas must return both seeded rows with every field intact.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_todas_as_configuracoes_de_extrato()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoSalva1 = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		ExtratoConfiguracao configuracaoSalva2 = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == CodigoDoItau)!;
		ExtratoConfiguracao configuracaoEsperada1 = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada1.Id = configuracaoSalva1.Id;
		ExtratoConfiguracao configuracaoEsperada2 = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada2.Id = configuracaoSalva2.Id;

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodas();

		//Assert
		Assert.Equal(2, configuracoes.Count);
		// Each expected row is found by BancoCodigo because the test does not rely on the order of
		// the returned list. Only the count of 2 and the contents are checked.
		ValidarExtratoConfiguracao(configuracaoEsperada1, configuracoes.First(x => x.BancoCodigo == "001"));
		ValidarExtratoConfiguracao(configuracaoEsperada2, configuracoes.First(x => x.BancoCodigo == CodigoDoItau));
	}

	/// <summary>
	/// The int overload of ObterTodosPor filters by CertificadoApi. Seeded rows use 11 and 12, so
	/// exactly the "001" row with certificate 11 is expected.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_configuracoes_de_extrato_por_certificado_api()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: CertificadoApiFiltrado, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: CertificadoApiDeOutraConfiguracao, tokenApi: "TokenApiOriginal"));
		// The row is read back by certificate because the filter under test uses the certificate,
		// not the bank code.
		ExtratoConfiguracao configuracaoSalva = _banco.ObterPor<ExtratoConfiguracao>(x => x.CertificadoApi == CertificadoApiFiltrado)!;
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: CertificadoApiFiltrado, tokenApi: "TokenApiOriginal");
		configuracaoEsperada.Id = configuracaoSalva.Id;

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodosPor(CertificadoApiFiltrado);

		//Assert
		Assert.Single(configuracoes);
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracoes.First());
	}

	/// <summary>
	/// Both rows share certificate 7 here, so only BancoCodigo separates them. The string overload
	/// must return just the "001" row.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_configuracoes_de_extrato_por_banco()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoSalva = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada.Id = configuracaoSalva.Id;

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodosPor("001");

		//Assert
		Assert.Single(configuracoes);
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracoes.First());
	}

	/// <summary>
	/// With only "001" seeded, filtering by "341" must give an empty list, not null. Assert.Empty
	/// would fail on null.
	/// </summary>
	[Fact]
	public void Deve_retornar_lista_vazia_ao_obter_configuracoes_de_extrato_por_banco_sem_configuracao()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodosPor(CodigoDoItau);

		//Assert
		Assert.Empty(configuracoes);
	}

	/// <summary>
	/// The list of Ids holds only the "341" row's Id, so the "001" row must be left out of the
	/// result.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_configuracoes_de_extrato_por_lista_de_ids()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoSalva = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == CodigoDoItau)!;
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada.Id = configuracaoSalva.Id;

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodasPorIds([configuracaoSalva.Id]);

		//Assert
		Assert.Single(configuracoes);
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracoes.First());
	}

	/// <summary>
	/// An empty Id list must give an empty result even though the table has a row. This covers the
	/// edge case where the filter has no values.
	/// </summary>
	[Fact]
	public void Deve_retornar_lista_vazia_ao_obter_configuracoes_de_extrato_por_lista_de_ids_vazia()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));

		//Act
		List<ExtratoConfiguracao> configuracoes = _todosOsExtratoConfiguracao.ObterTodasPorIds(new List<int>());

		//Assert
		Assert.Empty(configuracoes);
	}

	/// <summary>
	/// A single row carrying certificate 11 must make ExistemContratosComCertificado(11) return
	/// true.
	/// </summary>
	[Fact]
	public void Deve_indicar_que_existem_contratos_com_certificado()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: CertificadoApiFiltrado, tokenApi: "TokenApiOriginal"));

		//Act
		bool possuiConfiguracoes = _todosOsExtratoConfiguracao.ExistemContratosComCertificado(CertificadoApiFiltrado);

		//Assert
		Assert.True(possuiConfiguracoes);
	}

	/// <summary>
	/// The only row carries certificate 12, so asking for 11 must return false. The table is not
	/// empty, so the method has to compare the certificate value.
	/// </summary>
	[Fact]
	public void Deve_indicar_que_nao_existem_contratos_com_certificado()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: CertificadoApiDeOutraConfiguracao, tokenApi: "TokenApiOriginal"));

		//Act
		bool possuiConfiguracoes = _todosOsExtratoConfiguracao.ExistemContratosComCertificado(CertificadoApiFiltrado);

		//Assert
		Assert.False(possuiConfiguracoes);
	}

	#endregion

	#region Alteracoes

	/// <summary>
	/// Atualizar receives a list. This test passes one changed row and checks that the change is
	/// written.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_atualizar_configuracoes_de_extrato()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		// The object is loaded from the table so it carries the real Id and the stored values of
		// all other fields. Only BancoNome changes before it is sent back.
		ExtratoConfiguracao configuracao = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		configuracao.BancoNome = "BeldeLor S.A.";
		// The expectation is built fresh with the new name, so any other field that Atualizar
		// wrote wrongly would fail the field-by-field comparison.
		ExtratoConfiguracao configuracaoAtualizada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor S.A.", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoAtualizada.Id = configuracao.Id;

		//Act
		_todosOsExtratoConfiguracao.Atualizar([configuracao]);
		// The row is read back by Id through the helper, confirming the change reached the
		// database and did not create a second row.
		ExtratoConfiguracao configuracaoDoBanco = _banco.ObterPor<ExtratoConfiguracao>(x => x.Id == configuracao.Id)!;

		//Assert
		ValidarExtratoConfiguracao(configuracaoAtualizada, configuracaoDoBanco);
	}

	/// <summary>
	/// Two rows are seeded and only the "001" row is passed to Remover. The "341" row must survive
	/// with all its fields unchanged.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_remover_configuracoes_de_extrato()
	{
		//Arrange
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoDoBanco1 = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		ExtratoConfiguracao configuracaoDoBanco2 = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == CodigoDoItau)!;
		ExtratoConfiguracao configuracaoEsperada2 = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: CodigoDoItau, bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal");
		configuracaoEsperada2.Id = configuracaoDoBanco2.Id;

		//Act
		_todosOsExtratoConfiguracao.Remover([configuracaoDoBanco1]);
		// All remaining rows are read so the test can assert that exactly one is left. This
		// catches both a missed delete and a delete of too many rows.
		List<ExtratoConfiguracao> configuracoes = _banco.ObterTodos<ExtratoConfiguracao>();

		//Assert
		Assert.Single(configuracoes);
		ValidarExtratoConfiguracao(configuracaoEsperada2, configuracoes.First());
	}

	/// <summary>
	/// AtualizarDadosApi must write only TokenApi and ValidadeTokenApi and leave every other column
	/// as stored.
	/// </summary>
	[Fact]
	public void Deve_atualizar_apenas_token_e_validade_da_api()
	{
		//Arrange
		DateTime validadeEsperada = DadosDeExtratoConfiguracaoParaTeste.ValidadeTokenApiPadrao.AddHours(1);
		// validadeEsperada, declared just above, is one hour after ValidadeTokenApiPadrao, so it
		// is a value distinct from that default.
		_banco.LimparTabela(TabelaExtratoConfiguracao);
		_banco.Inserir(TabelaExtratoConfiguracao, DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracaoParaTeste(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiOriginal"));
		ExtratoConfiguracao configuracaoInserida = _banco.ObterPor<ExtratoConfiguracao>(x => x.BancoCodigo == "001")!;
		// The object sent to the update has a different BancoNome. If the method wrote more than
		// the token fields, the stored name would change and the comparison with
		// configuracaoEsperada would fail.
		ExtratoConfiguracao configuracaoAtualizada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "Nome ignorado pela atualizacao da API", certificadoApi: 7, tokenApi: "TokenApiRenovado", validadeTokenApi: validadeEsperada);
		configuracaoAtualizada.Id = configuracaoInserida.Id;
		// The expectation keeps the seeded name "BeldeLor" but carries the renewed token and the
		// new validade. That is exactly the stored row after a token-only update.
		ExtratoConfiguracao configuracaoEsperada = DadosDeExtratoConfiguracaoParaTeste.ObterExtratoConfiguracao(bancoCodigo: "001", bancoNome: "BeldeLor", certificadoApi: 7, tokenApi: "TokenApiRenovado", validadeTokenApi: validadeEsperada);
		configuracaoEsperada.Id = configuracaoInserida.Id;

		//Act
		_todosOsExtratoConfiguracao.AtualizarDadosApi(configuracaoAtualizada);
		// The row is reread by Id so the check reflects what the database holds, not the object
		// that was passed in.
		ExtratoConfiguracao configuracaoDoBanco = _banco.ObterPor<ExtratoConfiguracao>(x => x.Id == configuracaoInserida.Id)!;

		//Assert
		ValidarExtratoConfiguracao(configuracaoEsperada, configuracaoDoBanco);
	}

	#endregion

	#region Validacoes

	/// <summary>
	/// Compares the two objects one property at a time with Assert.Equal and stops at the first
	/// mismatch, so a failure names the field. A property added to ExtratoConfiguracao goes
	/// unchecked by every test here until a line is added for it.
	/// </summary>
	private static void ValidarExtratoConfiguracao(ExtratoConfiguracao objetoEsperado, ExtratoConfiguracao objetoDoBanco)
	{
		// Id is compared too. That is why each test copies the stored or returned Id into the
		// expected object before calling this method.
		Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
		Assert.Equal(objetoEsperado.BancoCodigo, objetoDoBanco.BancoCodigo);
		Assert.Equal(objetoEsperado.BancoNome, objetoDoBanco.BancoNome);
		Assert.Equal(objetoEsperado.Layout, objetoDoBanco.Layout);
		Assert.Equal(objetoEsperado.ProcessarPeloServico, objetoDoBanco.ProcessarPeloServico);
		Assert.Equal(objetoEsperado.ConciliacaoAutomatica, objetoDoBanco.ConciliacaoAutomatica);
		Assert.Equal(objetoEsperado.DiretorioRetorno, objetoDoBanco.DiretorioRetorno);
		Assert.Equal(objetoEsperado.ConcatenarHistoricoComNrDocumentoNoRetorno, objetoDoBanco.ConcatenarHistoricoComNrDocumentoNoRetorno);
		Assert.Equal(objetoEsperado.DefinirComoPadrao, objetoDoBanco.DefinirComoPadrao);
		Assert.Equal(objetoEsperado.FiltroParaArquivo, objetoDoBanco.FiltroParaArquivo);
		Assert.Equal(objetoEsperado.PermitirAlteracaoNoProcessamento, objetoDoBanco.PermitirAlteracaoNoProcessamento);
		Assert.Equal(objetoEsperado.PermitirAlterarOperacaoNoProcessamento, objetoDoBanco.PermitirAlterarOperacaoNoProcessamento);
		Assert.Equal(objetoEsperado.AlterProjetoEDimensoesProcessamento, objetoDoBanco.AlterProjetoEDimensoesProcessamento);
		Assert.Equal(objetoEsperado.ConcatenarDescricaoHistoricoComplamentoExtrato, objetoDoBanco.ConcatenarDescricaoHistoricoComplamentoExtrato);
		Assert.Equal(objetoEsperado.ConcatenarCodigoHistoricoCategoriaLancamento, objetoDoBanco.ConcatenarCodigoHistoricoCategoriaLancamento);
		Assert.Equal(objetoEsperado.UsarAgenciaParaIdentificacaoDaContaBancaria, objetoDoBanco.UsarAgenciaParaIdentificacaoDaContaBancaria);
		// From here the comparisons cover the API connection fields: environment, version, keys,
		// URLs, token, validade and certificate. These are the fields that AtualizarDadosApi and
		// the certificate queries depend on.
		Assert.Equal(objetoEsperado.ExtratoOnlineApi, objetoDoBanco.ExtratoOnlineApi);
		Assert.Equal(objetoEsperado.TipoAmbienteApi, objetoDoBanco.TipoAmbienteApi);
		// Both TipoAmbienteApi and TipoAmbienteApiEnum are checked, so a mismatch between the two
		// representations on either object fails the test.
		Assert.Equal(objetoEsperado.TipoAmbienteApiEnum, objetoDoBanco.TipoAmbienteApiEnum);
		Assert.Equal(objetoEsperado.VersaoApi, objetoDoBanco.VersaoApi);
		Assert.Equal(objetoEsperado.ChaveAutenticacao1Api, objetoDoBanco.ChaveAutenticacao1Api);
		Assert.Equal(objetoEsperado.ChaveAutenticacao2Api, objetoDoBanco.ChaveAutenticacao2Api);
		Assert.Equal(objetoEsperado.ChaveAutenticacao3Api, objetoDoBanco.ChaveAutenticacao3Api);
		Assert.Equal(objetoEsperado.UrlTokenApi, objetoDoBanco.UrlTokenApi);
		Assert.Equal(objetoEsperado.UrlProcessoApi, objetoDoBanco.UrlProcessoApi);
		Assert.Equal(objetoEsperado.TokenApi, objetoDoBanco.TokenApi);
		// Exact DateTime equality is required here. Any rounding of ValidadeTokenApi by the
		// database would fail the token-update test.
		Assert.Equal(objetoEsperado.ValidadeTokenApi, objetoDoBanco.ValidadeTokenApi);
		Assert.Equal(objetoEsperado.CertificadoApi, objetoDoBanco.CertificadoApi);
		// The remaining comparisons cover the integration and import options, such as VAN
		// settings, return file naming and branch and account identification flags.
		Assert.Equal(objetoEsperado.IntegracaoVanApi, objetoDoBanco.IntegracaoVanApi);
		Assert.Equal(objetoEsperado.VanApiCodigo, objetoDoBanco.VanApiCodigo);
		Assert.Equal(objetoEsperado.BuscarArquivoRetornoPorNomeConfigurado, objetoDoBanco.BuscarArquivoRetornoPorNomeConfigurado);
		Assert.Equal(objetoEsperado.TemplateNomeArquivoRetornoVan, objetoDoBanco.TemplateNomeArquivoRetornoVan);
		Assert.Equal(objetoEsperado.PermitirImportarArquivosComMesmoNome, objetoDoBanco.PermitirImportarArquivosComMesmoNome);
		Assert.Equal(objetoEsperado.ConcatenarCodigoLancamentoHistorico, objetoDoBanco.ConcatenarCodigoLancamentoHistorico);
		Assert.Equal(objetoEsperado.PreencheRef1NumDocumento, objetoDoBanco.PreencheRef1NumDocumento);
		Assert.Equal(objetoEsperado.ConsiderarFilialDaContaBancaria, objetoDoBanco.ConsiderarFilialDaContaBancaria);
		Assert.Equal(objetoEsperado.NaoImportarLoteDeExtratoDeFilialNaoCadastrada, objetoDoBanco.NaoImportarLoteDeExtratoDeFilialNaoCadastrada);
		Assert.Equal(objetoEsperado.HabilitarAutenticacaoApiPorContaBacaria, objetoDoBanco.HabilitarAutenticacaoApiPorContaBacaria);
		Assert.Equal(objetoEsperado.ConsideraCodigoOperacaoAoIdentificarConta, objetoDoBanco.ConsideraCodigoOperacaoAoIdentificarConta);
	}

	#endregion
}
