/*
 * Integration tests for the cheque custody repository, run against a real database table that the
 * tests share. Every data test first empties the table and usually reseeds it from
 * DadosDeCustodiaDeChequeParaTeste. It then calls the repository and checks the result by counting
 * rows or by reading the rows back through IBancoDeDadosParaTeste. The filter tests take a
 * different path: they compile each filter's expression and apply it to one in-memory sample, so
 * no database is involved.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using System.Linq.Expressions;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

/// <summary>
/// Tests in this collection share the same physical table, and xUnit runs tests of one collection
/// one after another. Without that, one test's Limpar could wipe rows that another test is still
/// reading.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioCustodiaDeCheque
{
	/// <summary>
	/// Every insert, cleanup and direct read in this class targets this table in the addon
	/// database.
	/// </summary>
	private const string Tabela = "IV_IB_CustodiaDeCheque";
	/// <summary>
	/// Same contract as ObterCustodiaParaFiltro and the values ValidarCamposDaCustodia expects, so
	/// the filter tests and the seed data agree on it.
	/// </summary>
	private const int ContratoIdParaFiltro = 10;
	/// <summary>
	/// Used as a raw id in the filter lambdas and cast to CustodiaDeChequeStatusEnum for
	/// ObterTodosPor.
	/// </summary>
	private const int StatusIdParaFiltro = 2;
	private const int RemessaIdEmAberto = 1;
	private readonly ITodosAsCustodiaDeCheque _repositorio;
	private readonly IBancoDeDadosParaTeste _banco;
	/// <summary>
	/// Database name taken from IBancoDeDadosAddon and passed to every _banco call, so the direct
	/// reads and writes hit the same database the repository uses.
	/// </summary>
	private readonly string _bancoDoAddon;

	public TestesDoRepositorioCustodiaDeCheque(TesteFixture fixture)
	{
		_repositorio = fixture.Provider.GetRequiredService<ITodosAsCustodiaDeCheque>();
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
		_bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
	}

	[Fact]
	public void Deve_obter_custodia_pelo_codigo()
	{
		Preparar();
		// The lowest Codigo is taken because the seed assigns the values checked in
		// ValidarCamposDaCustodia to that first row.
		var esperada = _banco.ObterTodos<CustodiaDeCheque>(_bancoDoAddon)
			.OrderBy(x => x.Codigo)
			.First();

		var resultado = _repositorio.ObterPor(esperada.Codigo);

		ValidarCamposDaCustodia(resultado, esperada.Codigo);
	}

	[Fact]
	public void Deve_obter_custodias_pela_lista_de_codigos()
	{
		Preparar();
		var esperada = _banco.ObterTodos<CustodiaDeCheque>(_bancoDoAddon)
			.OrderBy(x => x.Codigo)
			.First();

		var resultado = _repositorio.ObterPor(new List<int>(1) { esperada.Codigo });

		Assert.Single(resultado);
		ValidarCamposDaCustodia(resultado.First(), esperada.Codigo);
	}

	[Fact]
	public void Deve_obter_custodias_da_remessa_pelo_status()
	{
		Preparar();

		// The seed data is expected to hold exactly two rows with remessa 1 and status 2, out of
		// three rows in total.
		var resultado = _repositorio.ObterTodosPor(RemessaIdEmAberto, (CustodiaDeChequeStatusEnum)StatusIdParaFiltro);

		Assert.Equal(2, resultado.Count);
	}

	[Fact]
	public void Deve_obter_custodias_combinando_filtros()
	{
		Preparar();
		var porContrato = new Mock<IFiltraCustodiaDeCheque>();
		porContrato.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.ContratoId == ContratoIdParaFiltro);
		var porStatus = new Mock<IFiltraCustodiaDeCheque>();
		porStatus.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.StatusId == StatusIdParaFiltro);
		// This mock has no setup, so Moq returns null from ObterExpressaoParaFiltro. The test
		// therefore also requires the repository to skip filters that produce no expression.
		var porEmpresa = new Mock<IFiltraCustodiaDeCheque>();

		// Only the contract 10 and status 2 conditions take effect; exactly one seeded row must
		// satisfy both.
		var resultado = _repositorio.ObterPor(porEmpresa.Object, porContrato.Object, porStatus.Object);

		Assert.Single(resultado);
	}

	[Fact]
	public void Deve_obter_todas_as_custodias_quando_nenhum_filtro_e_informado()
	{
		Preparar();

		// With no filters passed, all three seeded rows must come back.
		var resultado = _repositorio.ObterPor();

		Assert.Equal(3, resultado.Count);
	}

	[Fact]
	public void Deve_incluir_custodia()
	{
		// Only Limpar runs here, without seeding, so the row looked up afterwards by cheque number
		// 2000 can only be the one just included.
		Limpar();
		var custodia = DadosDeCustodiaDeChequeParaTeste.ObterCustodia(200, 2000, "BR", "001", "1234", "12345-6", "1.1.1",
			CustodiaDeChequeStatusEnum.Custodiado, 30, null, "Nova", "C0030", "Parceiro", 200, 250m, "R$", 1, null,
			"1234", "CB2000", "1234", "99999-9");

		_repositorio.Incluir(new List<CustodiaDeCheque>(1) { custodia });

		var salva = _banco.ObterPor<CustodiaDeCheque>(x => x.NumeroCheque == custodia.NumeroCheque, _bancoDoAddon);
		Assert.Equal(custodia.CodigoCheque, salva.CodigoCheque);
		Assert.Equal(custodia.Detalhes, salva.Detalhes);
		Assert.Equal(custodia.ValorCheque, salva.ValorCheque);
	}

	[Fact]
	public void Deve_atualizar_custodia()
	{
		Limpar();
		var custodiaParaTeste = DadosDeCustodiaDeChequeParaTeste.ObterCustodia(200, 2000, "BR", "001", "1234", "12345-6", "1.1.1",
			CustodiaDeChequeStatusEnum.Custodiado, 30, null, "Nova", "C0030", "Parceiro", 200, 250m, "R$", 1, null,
			"1234", "CB2000", "1234", "99999-9");
		// The row is written through a raw column dictionary, so the setup does not depend on the
		// repository methods under test.
		_banco.Inserir(Tabela, ObterDicionarioDaCustodia(custodiaParaTeste), _bancoDoAddon);
		// The row is read back to get it with its Codigo as stored. Atualizar and the later lookup
		// depend on that value.
		var salva = _banco.ObterPor<CustodiaDeCheque>(x => x.NumeroCheque == custodiaParaTeste.NumeroCheque, _bancoDoAddon);

		salva.Detalhes = "Atualizada";
		_repositorio.Atualizar(new List<CustodiaDeCheque>(1) { salva });

		var resultado = _banco.ObterPor<CustodiaDeCheque>(x => x.Codigo == salva.Codigo, _bancoDoAddon);
		Assert.Equal("Atualizada", resultado.Detalhes);
	}

	[Fact]
	public void Deve_atualizar_somente_campos_do_retorno()
	{
		Preparar();
		var custodia = _banco.ObterTodos<CustodiaDeCheque>(_bancoDoAddon).First();
		var detalhesOriginais = custodia.Detalhes;
		custodia.DepositoId = 77;
		custodia.DataDeposito = new DateTime(2026, 8, 14);
		custodia.LancamentoCustodiaId = 88;
		custodia.LancamentoCompensacaoId = 99;
		custodia.LancamentoEstrono = 100;
		// Detalhes is changed on purpose. The final assert proves that
		// AtualizarCamposRetornoCustodiaCheque writes the deposit and posting fields but leaves
		// this column alone.
		custodia.Detalhes = "não alterar";

		_repositorio.AtualizarCamposRetornoCustodiaCheque(custodia);

		var atualizada = _banco.ObterPor<CustodiaDeCheque>(x => x.Codigo == custodia.Codigo, _bancoDoAddon);
		Assert.Equal(77, atualizada.DepositoId);
		Assert.Equal(88, atualizada.LancamentoCustodiaId);
		Assert.Equal(99, atualizada.LancamentoCompensacaoId);
		Assert.Equal(100, atualizada.LancamentoEstrono);
		Assert.Equal(detalhesOriginais, atualizada.Detalhes);
	}

	[Fact]
	public void Deve_filtrar_custodia_pelo_codigo_do_parceiro()
	{
		var custodia = ObterCustodiaParaFiltro();
		var filtro = new FiltraCustodiaDeChequePorCodigoParceiro() { CodigoParceiro = "C0001" };
		// The filter tests only compile the expression and call it on one object. They show what
		// the lambda accepts, not how the repository turns it into SQL.
		var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

		var resultado = predicado(custodia);

		Assert.True(resultado);
	}

	[Fact]
	public void Deve_filtrar_custodia_pelo_contrato()
	{
		var custodia = ObterCustodiaParaFiltro();
		var filtro = new FiltraCustodiaDeChequePorContratoId() { ContratoId = ContratoIdParaFiltro };
		var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

		var resultado = predicado(custodia);

		Assert.True(resultado);
	}

	[Fact]
	public void Deve_filtrar_custodia_pela_filial()
	{
		var custodia = ObterCustodiaParaFiltro();
		var filtro = new FiltraCustodiaDeChequePorFilial() { FilialId = 1 };
		var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

		var resultado = predicado(custodia);

		Assert.True(resultado);
	}

	[Fact]
	public void Deve_filtrar_custodia_pelos_numeros_dos_cheques()
	{
		var custodia = ObterCustodiaParaFiltro();
		// The sample's cheque number 1001 is in the list, so the predicate is expected to return
		// true.
		var filtro = new FiltraCustodiaDeChequePorNumerosCheques { NumerosDoCheques = new List<int>(2) { 1001, 1002 } };
		var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

		var resultado = predicado(custodia);

		Assert.True(resultado);
	}

	[Fact]
	public void Deve_filtrar_custodia_pelos_status()
	{
		var custodia = ObterCustodiaParaFiltro();
		// The sample has status 2, which is in {1, 2}.
		var filtro = new FiltraCustodiaDeChequePorStatus { StatusIds = new List<int>(2) { 1, 2 } };
		var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

		var resultado = predicado(custodia);

		Assert.True(resultado);
	}

	[Fact]
	public void Deve_filtrar_custodia_por_todos_os_intervalos_de_data()
	{
		// The only date set on the sample is DataCheque, 10 Aug. Each range below either contains
		// it or is open on one side.
		var dataDeBase = new DateTime(2026, 8, 10);
		var custodia = ObterCustodiaParaFiltro();
		var filtro = new FiltraCustodiaDeChequePorData
		{
			DataDeInicio = dataDeBase.AddDays(-1),
			DataDeTermino = dataDeBase.AddDays(1),
		};

		Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(custodia));

		// With no start date, the filter must still build an expression from the end bound alone.
		filtro.DataDeInicio = null;
		Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(custodia));

		filtro.DataDeInicio = dataDeBase.AddDays(-1);
		filtro.DataDeTermino = null;
		Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(custodia));

		filtro.DataDeInicio = null;
		// With both bounds null the filter returns no expression at all, rather than a predicate
		// that matches everything.
		Assert.Null(filtro.ObterExpressaoParaFiltro());
	}

	/// <summary>
	/// One in-memory cheque built to satisfy every filter test: partner C0001, contract 10, branch
	/// 1, cheque 1001, status 2. Changing any of these values breaks the matching filter test.
	/// </summary>
	private static CustodiaDeCheque ObterCustodiaParaFiltro()
	{
		return new CustodiaDeCheque
		{
			CodigoParceiro = "C0001",
			ContratoId = ContratoIdParaFiltro,
			DataCheque = new DateTime(2026, 8, 10),
			FilialId = 1,
			NumeroCheque = 1001,
			StatusId = 2
		};
	}

	/// <summary>
	/// Resets the table to the known seed. Every test that counts rows or compares field values
	/// needs this first, because the table is shared.
	/// </summary>
	private void Preparar()
	{
		Limpar();
		foreach (var custodia in DadosDeCustodiaDeChequeParaTeste.ObterCustodias())
			_banco.Inserir(Tabela, custodia, _bancoDoAddon);
	}

	private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

	/// <summary>
	/// Maps column names to values for a raw insert. Codigo is not among the keys. Neither are
	/// DataCredito, DataDeposito and DataRecibo, so those columns get whatever the insert leaves
	/// them.
	/// </summary>
	private static Dictionary<string, object> ObterDicionarioDaCustodia(CustodiaDeCheque custodia)
	{
		return new Dictionary<string, object>
		{
			["CodigoCheque"] = custodia.CodigoCheque,
			["NumeroCheque"] = custodia.NumeroCheque,
			["PaisBanco"] = custodia.PaisBanco,
			["NumeroBanco"] = custodia.NumeroBanco,
			["Agencia"] = custodia.Agencia,
			["Conta"] = custodia.Conta,
			["ContaContabil"] = custodia.ContaContabil,
			["StatusId"] = custodia.StatusId,
			["ContratoId"] = custodia.ContratoId,
			["DataCheque"] = custodia.DataCheque,
			["Detalhes"] = custodia.Detalhes,
			["CodigoParceiro"] = custodia.CodigoParceiro,
			["NomeParceiro"] = custodia.NomeParceiro,
			["CotasAReceberId"] = custodia.CotasAReceberId,
			["ValorCheque"] = custodia.ValorCheque,
			["EhPreDatado"] = custodia.EhPreDatado,
			["DepositoId"] = custodia.DepositoId,
			["Moeda"] = custodia.Moeda,
			["RemessaId"] = custodia.RemessaId,
			["FilialId"] = custodia.FilialId,
			["DataRemessa"] = custodia.DataRemessa,
			["AgenciaEntrega"] = custodia.AgenciaEntrega,
			["LancamentoCustodiaId"] = custodia.LancamentoCustodiaId,
			["LancamentoCompensacaoId"] = custodia.LancamentoCompensacaoId,
			["CodigoDeBarra"] = custodia.CodigoDeBarra,
			["AgenciaContrato"] = custodia.AgenciaContrato,
			["ContaContrato"] = custodia.ContaContrato,
			["LancamentoEstrono"] = custodia.LancamentoEstrono
		};
	}

	/// <summary>
	/// Expected values of the seeded row with the lowest Codigo. If
	/// DadosDeCustodiaDeChequeParaTeste changes, these literals must change with it.
	/// </summary>
	private static void ValidarCamposDaCustodia(CustodiaDeCheque custodia, int codigoEsperado)
	{
		Assert.Equal(codigoEsperado, custodia.Codigo);
		Assert.Equal(101, custodia.CodigoCheque);
		Assert.Equal(1001, custodia.NumeroCheque);
		Assert.Equal("BR", custodia.PaisBanco);
		Assert.Equal("001", custodia.NumeroBanco);
		Assert.Equal("1234", custodia.Agencia);
		Assert.Equal("12345-6", custodia.Conta);
		Assert.Equal("1.1.1", custodia.ContaContabil);
		// The raw StatusId and the Status enum are both checked, so the mapping between the two
		// stays consistent.
		Assert.Equal(1, custodia.StatusId);
		Assert.Equal(CustodiaDeChequeStatusEnum.Custodiado, custodia.Status);
		Assert.Equal(ContratoIdParaFiltro, custodia.ContratoId);
		Assert.Equal(new DateTime(2026, 8, 10), custodia.DataCheque);
		Assert.Equal(new DateTime(2026, 8, 11), custodia.DataCredito);
		Assert.Equal(new DateTime(2026, 8, 12), custodia.DataDeposito);
		Assert.Equal("Teste", custodia.Detalhes);
		Assert.Equal("C0001", custodia.CodigoParceiro);
		Assert.Equal("Parceiro teste", custodia.NomeParceiro);
		Assert.Equal(new DateTime(2026, 8, 10), custodia.DataRecibo);
		Assert.Equal(101, custodia.CotasAReceberId);
		Assert.Equal(100, custodia.ValorCheque);
		Assert.False(custodia.EhPreDatado);
		Assert.Equal(0, custodia.DepositoId);
		Assert.Equal("R$", custodia.Moeda);
		// Remessa 0 means this row is not among the two counted for remessa 1.
		Assert.Equal(0, custodia.RemessaId);
		Assert.Equal(1, custodia.FilialId);
		Assert.Equal(new DateTime(2026, 8, 10), custodia.DataRemessa);
		Assert.Equal("1234", custodia.AgenciaEntrega);
		Assert.Equal(0, custodia.LancamentoCustodiaId);
		Assert.Equal(0, custodia.LancamentoCompensacaoId);
		Assert.Equal("CB1001", custodia.CodigoDeBarra);
		Assert.Equal("1234", custodia.AgenciaContrato);
		Assert.Equal("99999-9", custodia.ContaContrato);
		Assert.Equal(0, custodia.LancamentoEstrono);
	}
}
