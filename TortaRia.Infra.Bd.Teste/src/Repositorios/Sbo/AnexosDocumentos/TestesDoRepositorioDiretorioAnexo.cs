using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioDiretorioAnexo
{
	private const string TabelaOadp = "OADP";
	private readonly TodosOsDiretorioAnexo _todosOsDiretorioAnexo;
	private readonly IBancoDeDadosParaTeste _banco;

	public TestesDoRepositorioDiretorioAnexo(TesteFixture fixture)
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

		// The constructor takes transaction control first and then the company, the reverse of the
		// order used by the attachment repositories.
		_todosOsDiretorioAnexo = new TodosOsDiretorioAnexo(
			controleDeTransacao,
			empresaDoSapConectada,
			mapeamentoCache
		);
	}

	[Fact]
	public void Deve_ser_possivel_obter_o_diretorio_de_destino_configurado()
	{
		// OADP is cleared first, so the one inserted row is the only configuration Obter can find.
		_banco.LimparTabela(TabelaOadp);
		_banco.Inserir(
			TabelaOadp,
			DadosDeAnexoSboParaTeste.ObterDiretorioAnexoParaTeste(
				"C:\\TortaRiaTeste\\AnexosDestino"
			)
		);

		var diretorio = _todosOsDiretorioAnexo.Obter();

		Assert.NotNull(diretorio);
		Assert.Equal(
			"C:\\TortaRiaTeste\\AnexosDestino", diretorio.DiretorioDestinoAnexo
		);
	}

	[Fact]
	public void Deve_retornar_nulo_quando_nao_ha_diretorio_configurado()
	{
		_banco.LimparTabela(TabelaOadp);

		// With no row at all, Obter gives null and not an empty record.
		var diretorio = _todosOsDiretorioAnexo.Obter();

		Assert.Null(diretorio);
	}
}
