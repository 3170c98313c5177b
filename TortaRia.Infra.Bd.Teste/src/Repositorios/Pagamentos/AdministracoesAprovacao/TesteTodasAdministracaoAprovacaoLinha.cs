/*
 * Integration tests that check the repository for approval-administration lines against a real
 * test database. Each test empties the line table and then the parent table, creates one parent
 * record through the parent repository, and seeds or writes lines tied to that parent's code. The
 * tests then read the rows back, either through the line repository or directly through the test
 * database helper, and compare field by field. Seeded rows are raw column dictionaries while
 * repository reads return domain objects, so two comparison overloads exist, both pairing rows by
 * their Usuario value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// Tests in the same xUnit collection do not run in parallel with each other, which matters here
/// because every test wipes and refills the same shared tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAdministracaoAprovacaoLinha
{
	/// <summary>
	/// Parent repository, used only to create the record that the lines belong to and to reload it
	/// for the overloads that take the whole entity.
	/// </summary>
	private readonly MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.ITodasAsAdministracaoAprovacao _todasAsAdministracaoAprovacao;

	/// <summary>
	/// Repository under test; every Fact exercises one of its read, insert, update or remove
	/// methods.
	/// </summary>
	private readonly MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.ITodasAsAdministracaoAprovacaoLinha _todasAsAdministracaoAprovacaoLinha;

	/// <summary>
	/// Direct database access that bypasses the repositories, used to clear tables, seed rows from
	/// dictionaries and read back what was actually stored.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;

	/// <summary>
	/// Table names are worked out once per class from PrefixoDeTabela and passed to LimparTabela
	/// and Inserir, which take table names rather than entity types.
	/// </summary>
	private static readonly string TabelaAdministracaoAprovacao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacao");

	private static readonly string TabelaAdministracaoAprovacaoLinha = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinha");

	/// <summary>
	/// All three services come from the service provider of the fixture that xUnit injects, so the
	/// tests see the same registrations and database as the rest of the collection.
	/// </summary>
	public TesteTodasAdministracaoAprovacaoLinha(TesteFixture fixture)
	{
		_todasAsAdministracaoAprovacao = fixture.Provider.GetRequiredService<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.ITodasAsAdministracaoAprovacao>() ?? throw new Exception("Serviço ITodasAsAdministracaoAprovacao não encontrados");
		_todasAsAdministracaoAprovacaoLinha = fixture.Provider.GetRequiredService<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.ITodasAsAdministracaoAprovacaoLinha>() ?? throw new Exception("Serviço ITodasAsAdministracaoAprovacaoLinha não encontrados");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
	}

	/// <summary>
	/// Inserts one parent record with one previewed signature, one order signature and no effective
	/// date, then returns the code that Incluir reports so the lines can point at it through
	/// AdministracaoAprovacaoCodigo.
	/// </summary>
	private int CriarAdministracaoAprovacaoParaTeste()
	{
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacao administracaoAprovacao = DadosDeAdministracaoAprovacaoParaTeste.ObterAdministracaoAprovacao(quantidadeAssinaturaPrevisao: 1, quantidadeAssinaturaOrdem: 1, dataVigencia: null, descricao: "Administracao Aprovacao Para Teste De Linha");
		return _todasAsAdministracaoAprovacao.Incluir(administracaoAprovacao);
	}

	/// <summary>
	/// Seeds several lines for one parent and checks that the overload taking an int code returns
	/// the same number of rows with matching fields.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_administracao_aprovacao_linha_pelo_codigo_da_administracao_aprovacao()
	{
		// The line table is cleared before the parent table, which is the child-before-parent
		// order a reference from lines to their parent would require.
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<Dictionary<string, object>> administracoesEsperadas = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesEsperadas);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _todasAsAdministracaoAprovacaoLinha.ObterPor(codigoAdministracaoAprovacao);
		// Comparing counts first catches extra rows, which the per-row check cannot see because it
		// only walks the expected list.
		Assert.Equal(administracoesEsperadas.Count, administracoesObtidas.Count);
		ValidarAdministracaoAprovacaoLinhas(administracoesEsperadas, administracoesObtidas);
	}

	/// <summary>
	/// Same seeding as the single-code test, but queried through the overload that takes a list; a
	/// one-element list should give exactly the same rows.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_administracao_aprovacao_linha_por_uma_lista_de_codigos()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<Dictionary<string, object>> administracoesEsperadas = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesEsperadas);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _todasAsAdministracaoAprovacaoLinha.ObterPor(new List<int> { codigoAdministracaoAprovacao });
		Assert.Equal(administracoesEsperadas.Count, administracoesObtidas.Count);
		ValidarAdministracaoAprovacaoLinhas(administracoesEsperadas, administracoesObtidas);
	}

	/// <summary>
	/// The parent is read back through its repository so that ObterPor receives a loaded entity
	/// rather than a bare code.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_administracao_aprovacao_linha_pela_administracao_aprovacao()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacao administracaoAprovacao = _todasAsAdministracaoAprovacao.ObterPor(codigoAdministracaoAprovacao);
		List<Dictionary<string, object>> administracoesEsperadas = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesEsperadas);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _todasAsAdministracaoAprovacaoLinha.ObterPor(administracaoAprovacao);
		Assert.Equal(administracoesEsperadas.Count, administracoesObtidas.Count);
		ValidarAdministracaoAprovacaoLinhas(administracoesEsperadas, administracoesObtidas);
	}

	/// <summary>
	/// Builds the lines as domain objects and writes them through the repository, then reads the
	/// table directly so the check does not depend on the repository's own read path.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_incluir_administracao_aprovacao_linha()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoes = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracaoAprovacaoLinhas(codigoAdministracaoAprovacao, "usuario.incluido");
		_todasAsAdministracaoAprovacaoLinha.Incluir(administracoes);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesInseridas = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		// Assert.Single passes only if exactly one row was stored, so the test data must produce a
		// single line; it is then compared with the first object that was sent.
		Assert.Single(administracoesInseridas);
		ValidarAdministracaoAprovacaoLinha(administracoes[0], administracoesInseridas.First());
	}

	/// <summary>
	/// Seeds one row holding "usuario.antes", loads it, changes Usuario to "usuario.depois" and
	/// saves it through Atualizar.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_atualizar_administracao_aprovacao_linha()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		Dictionary<string, object> administracaoAntesDaAtualizacao = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracaoAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao, "usuario.antes");
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracaoAntesDaAtualizacao);
		// The filter on the parent code is enough to find the row because only one line was seeded
		// for this parent.
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha administracaoObtidaDoBanco = _banco.ObterPor<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>(x => x.AdministracaoAprovacaoCodigo == codigoAdministracaoAprovacao);
		administracaoObtidaDoBanco.Usuario = "usuario.depois";
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracaoParaAtualizar = new List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> { administracaoObtidaDoBanco };
		_todasAsAdministracaoAprovacaoLinha.Atualizar(administracaoParaAtualizar);
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha administracaoDepoisDaAtualizacao = _banco.ObterPor<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>(x => x.AdministracaoAprovacaoCodigo == codigoAdministracaoAprovacao);
		// The expected object carries "usuario.depois", so the check fails if the update did not
		// reach the stored row, for example if the row's Codigo did not identify it.
		ValidarAdministracaoAprovacaoLinha(administracaoObtidaDoBanco, administracaoDepoisDaAtualizacao);
	}

	/// <summary>
	/// The rows handed to Remover are read from the database, so they carry the codes the database
	/// actually holds.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_remover_administracao_aprovacao_linha_por_uma_lista_de_linhas()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		Dictionary<string, object> administracao = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracaoAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao, "usuario.remover");
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracao);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesInseridas = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		_todasAsAdministracaoAprovacaoLinha.Remover(administracoesInseridas);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		// An empty table after removal shows that every line in the list was deleted.
		Assert.Empty(administracoesObtidas);
	}

	/// <summary>
	/// Removes through the overload taking the parent entity; all seeded lines share that parent,
	/// so the table must end up empty.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_remover_administracao_aprovacao_linha_pela_administracao_aprovacao()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacao administracaoAprovacao = _todasAsAdministracaoAprovacao.ObterPor(codigoAdministracaoAprovacao);
		List<Dictionary<string, object>> administracoesParaRemover = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesParaRemover);
		_todasAsAdministracaoAprovacaoLinha.RemoverPor(administracaoAprovacao);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		Assert.Empty(administracoesObtidas);
	}

	/// <summary>
	/// Same as the previous test but passes only the parent's int code to RemoverPor.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_remover_administracao_aprovacao_linha_pelo_codigo_da_administracao_aprovacao()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<Dictionary<string, object>> administracoesParaRemover = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesParaRemover);
		_todasAsAdministracaoAprovacaoLinha.RemoverPor(codigoAdministracaoAprovacao);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidas = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		Assert.Empty(administracoesObtidas);
	}

	/// <summary>
	/// Checks only that reading every line after seeding returns a non-null, non-empty list, with
	/// no comparison of field values.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_administracao_aprovacao_linha_do_banco()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<Dictionary<string, object>> administracoesEsperadasNoBanco = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesEsperadasNoBanco);
		List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> administracoesObtidasPesquisaNoBanco = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>();
		Assert.NotNull(administracoesObtidasPesquisaNoBanco);
		Assert.NotEmpty(administracoesObtidasPesquisaNoBanco);
	}

	/// <summary>
	/// Takes whatever row comes first, finds the seeded dictionary with the same Usuario, then
	/// reloads that row by its Codigo and compares it with the dictionary.
	/// </summary>
	[Fact]
	public void Deve_ser_possivel_obter_administracao_aprovacao_linha_do_banco_por_id()
	{
		_banco.LimparTabela(TabelaAdministracaoAprovacaoLinha);
		_banco.LimparTabela(TabelaAdministracaoAprovacao);
		int codigoAdministracaoAprovacao = CriarAdministracaoAprovacaoParaTeste();
		List<Dictionary<string, object>> administracoesEsperadasNoBanco = DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracoesAprovacaoLinhaParaTeste(codigoAdministracaoAprovacao);
		_banco.Inserir(TabelaAdministracaoAprovacaoLinha, administracoesEsperadasNoBanco);
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha primeiraLinhaDoBanco = _banco.ObterTodos<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>().First();
		int codigo = primeiraLinhaDoBanco.Codigo;
		// Single throws if no seeded row, or more than one, has this Usuario, so the seed data
		// must give each line a distinct user.
		Dictionary<string, object> linhaEsperada = administracoesEsperadasNoBanco.Single((Dictionary<string, object> l) => (string)l["Usuario"] == primeiraLinhaDoBanco.Usuario);
		MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha linhaObtida = _banco.ObterPor<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha>(x => x.Codigo == codigo);
		Assert.NotNull(linhaObtida);
		Assert.Equal(codigo, linhaObtida.Codigo);
		ValidarAdministracaoAprovacaoLinha(linhaEsperada, linhaObtida);
	}

	/// <summary>
	/// Walks the expected rows and pairs each with the obtained row that has the same Usuario.
	/// Single throws when the user is missing or repeated among the obtained rows, so a duplicate
	/// or a lost row fails the test even before any field is compared.
	/// </summary>
	private static void ValidarAdministracaoAprovacaoLinhas(List<Dictionary<string, object>> objetosEsperados, List<MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha> objetosDoBanco)
	{
		foreach (Dictionary<string, object> objetoEsperado in objetosEsperados)
		{
			string usuarioEsperado = (string)objetoEsperado["Usuario"];
			ValidarAdministracaoAprovacaoLinha(objetoEsperado, objetosDoBanco.Single((MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha l) => l.Usuario == usuarioEsperado));
		}
	}

	/// <summary>
	/// Compares every field except Codigo: user, approval type, the four limit and minimum amounts,
	/// and the parent code.
	/// </summary>
	private static void ValidarAdministracaoAprovacaoLinha(MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha objetoEsperado, MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha objetoDoBanco)
	{
		Assert.Equal(objetoEsperado.Usuario, objetoDoBanco.Usuario);
		Assert.Equal(objetoEsperado.TipoAprovacao, objetoDoBanco.TipoAprovacao);
		Assert.Equal(objetoEsperado.ValorLimitePrevisao, objetoDoBanco.ValorLimitePrevisao);
		Assert.Equal(objetoEsperado.ValorLimiteOrdem, objetoDoBanco.ValorLimiteOrdem);
		Assert.Equal(objetoEsperado.ValorMinimoPrevisao, objetoDoBanco.ValorMinimoPrevisao);
		Assert.Equal(objetoEsperado.ValorMinimoOrdem, objetoDoBanco.ValorMinimoOrdem);
		Assert.Equal(objetoEsperado.AdministracaoAprovacaoCodigo, objetoDoBanco.AdministracaoAprovacaoCodigo);
	}

	/// <summary>
	/// Compares the same seven fields as the domain-object overload, but reads them from a seeded
	/// dictionary. A missing key throws KeyNotFoundException, and each cast is an unbox, so a value
	/// stored as a different boxed type throws InvalidCastException. For example, an int stored
	/// under "ValorLimiteOrdem" cannot be unboxed as decimal.
	/// </summary>
	private static void ValidarAdministracaoAprovacaoLinha(Dictionary<string, object> objetoEsperado, MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao.AdministracaoAprovacaoLinha objetoDoBanco)
	{
		Assert.Equal((string)objetoEsperado["Usuario"], objetoDoBanco.Usuario);
		Assert.Equal((int)objetoEsperado["TipoAprovacao"], objetoDoBanco.TipoAprovacao);
		Assert.Equal((decimal)objetoEsperado["ValorLimitePrevisao"], objetoDoBanco.ValorLimitePrevisao);
		Assert.Equal((decimal)objetoEsperado["ValorLimiteOrdem"], objetoDoBanco.ValorLimiteOrdem);
		Assert.Equal((decimal)objetoEsperado["ValorMinimoPrevisao"], objetoDoBanco.ValorMinimoPrevisao);
		Assert.Equal((decimal)objetoEsperado["ValorMinimoOrdem"], objetoDoBanco.ValorMinimoOrdem);
		Assert.Equal((int)objetoEsperado["AdministracaoAprovacaoCodigo"], objetoDoBanco.AdministracaoAprovacaoCodigo);
	}
}
