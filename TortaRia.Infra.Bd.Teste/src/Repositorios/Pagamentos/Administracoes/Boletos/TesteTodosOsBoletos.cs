/*
 * Integration tests for the ITodosOsBoletos repository and its boleto filters, run against a test
 * database resolved from the shared fixture. Most tests follow one order: LimparTabelasDoCenario
 * empties the five tables the scenario touches, and MontarBoletoCompleto inserts one boleto with
 * its payable and payment rows. A repository call is then checked against DadosDeBoletoParaTeste
 * expectations, often field by field through ValidarBoleto. The last region needs no database: it
 * compiles each filter's expression and runs it over an in-memory list of boletos. Because every
 * database test wipes and refills the same tables, results depend on nothing else writing to them
 * at the same time.
 */
using System.Linq.Expressions;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Boletos;

/// <summary>
/// xUnit runs the test classes of one named collection one after another, which keeps these table
/// wipes from overlapping with any other class that uses the same collection name.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsBoletos
{
	/// <summary>
	/// Repository under test; every repository query exercised below is reached through this
	/// interface.
	/// </summary>
	private readonly ITodosOsBoletos _todosOsBoletos;
	/// <summary>
	/// Direct table access, used for setup and for reads that bypass the repository.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;

	/// <summary>
	/// Table names passed to LimparTabela and Inserir; they must be the tables the repository reads
	/// from, or the inserted rows are not the ones its queries see.
	/// </summary>
	private const string TabelaBoleto = "OBOE";
	private const string TabelaPagamento = "IV_IB_Pagamento";
	private const string TabelaContasAPagar = "OVPM";
	/// <summary>
	/// The transaction header and line tables are only filled by the payment-date test, but they
	/// are cleared before every test so a leftover transaction cannot give a boleto a
	/// DataPagamento.
	/// </summary>
	private const string TabelaTransacaoBoleto = "OBOT";
	private const string TabelaTransacaoBoletoLinha = "BOT1";

	/// <summary>
	/// Both services come from the fixture's provider; GetRequiredService throws when a
	/// registration is absent, so a missing registration fails construction for every test in this
	/// class.
	/// </summary>
	public TesteTodosOsBoletos(TesteFixture fixture)
	{
		_todosOsBoletos = fixture.Provider.GetRequiredService<ITodosOsBoletos>() ?? throw new Exception("Serviço ITodosOsBoletos não encontrados");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
	}

	/// <summary>
	/// Called at the start of each database test instead of after it, so a test that failed midway
	/// cannot break the next one. The Single, NotEmpty and False assertions below rely on the
	/// tables holding only the current scenario.
	/// </summary>
	private void LimparTabelasDoCenario()
	{
		_banco.LimparTabela(TabelaPagamento);
		_banco.LimparTabela(TabelaBoleto);
		_banco.LimparTabela(TabelaContasAPagar);
		_banco.LimparTabela(TabelaTransacaoBoletoLinha);
		_banco.LimparTabela(TabelaTransacaoBoleto);
	}

	/// <summary>
	/// Monta o cenário completo de um boleto: OBOE + OVPM + IV_IB_Pagamento.
	/// </summary>
	private void MontarBoletoCompleto(int boeKey = 5001, int pmntNum = 3001, string boeStatus = "G", int situacaoDoBoleto = 1)
	{
		// The boleto row carries pmntNum, which is also the key of the payable row inserted next,
		// while the payment row is keyed by boeKey; this method passes the same pair to all three
		// builders so overridden keys stay consistent.
		_banco.Inserir(TabelaBoleto, DadosDeBoletoParaTeste.ObterBoletoOBOE(boeKey: boeKey, pmntNum: pmntNum, boeStatus: boeStatus));
		_banco.Inserir(TabelaContasAPagar, DadosDeBoletoParaTeste.ObterContasAPagarOVPM(pmntNum));
		// situacaoDoBoleto lands only in the payment row, while boeStatus goes into the boleto
		// row; the open-boleto tests vary the two together.
		_banco.Inserir(TabelaPagamento, DadosDeBoletoParaTeste.ObterPagamentoDoBoleto(boeKey, situacaoDoBoleto));
	}

	#region ObterPor

	[Fact]
	public void Deve_ser_possivel_obter_boleto_pelo_boeKey()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// ObterBoletoEsperado describes the row built with the default arguments, so this test and
		// the filter tests depend on MontarBoletoCompleto being called without overrides.
		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var objetoDoBanco = _todosOsBoletos.ObterPor(boeKey: 5001);

		Assert.NotNull(objetoDoBanco);

		// Field-by-field comparison, so a failure points at the first property the repository
		// mapped differently.
		ValidarBoleto(objetoEsperado, objetoDoBanco);
	}

	#endregion

	#region ObterPor(List<int>)

	[Fact]
	public void Deve_ser_possivel_obter_boletos_por_uma_lista_de_ids()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// With only boleto 5001 present, a one-element id list must produce exactly one boleto.
		var boletos = _todosOsBoletos.ObterPor(new List<int> { 5001 });

		Assert.NotEmpty(boletos);
		Assert.Single(boletos);
	}

	#endregion

	#region ObterChaveBoleto / ObterNumeroBoleto

	[Fact]
	public void Deve_ser_possivel_obter_a_chave_do_boleto_pelo_numero()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// Passes 3001, the scenario's default pmntNum, and expects 5001, its default boeKey.
		var chave = _todosOsBoletos.ObterChaveBoleto(numeroBoleto: 3001);

		Assert.Equal(5001, chave);
	}

	[Fact]
	public void Deve_ser_possivel_obter_o_numero_do_boleto_pela_chave()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// The expected 100 is not an argument of MontarBoletoCompleto; it comes from the fixture
		// row and is the same number the FiltroBoletoPorNumero test searches for. The lookup in
		// the previous test takes 3001, not 100, to reach the same key.
		var numero = _todosOsBoletos.ObterNumeroBoleto(chaveBoleto: 5001);

		Assert.Equal(100, numero);
	}

	#endregion

	#region ExisteBoletosEmAberto

	[Fact]
	public void Deve_confirmar_que_existe_boleto_em_aberto()
	{
		LimparTabelasDoCenario();
		// Status P with situacao 1 is the combination expected to count as open; each of the next
		// two tests changes one of the two values and expects false.
		MontarBoletoCompleto(boeStatus: "P", situacaoDoBoleto: 1);

		var existeBoletoEmAberto = _todosOsBoletos.ExisteBoletosEmAberto();

		Assert.True(existeBoletoEmAberto);
	}

	[Fact]
	public void Deve_confirmar_que_nao_existe_boleto_em_aberto_quando_pago_e_liquidado()
	{
		LimparTabelasDoCenario();
		// Same status as the open case; only the payment row's situacao moves from 1 to 5, and
		// that alone must turn the answer to false.
		MontarBoletoCompleto(boeStatus: "P", situacaoDoBoleto: 5);

		var existeBoletoEmAberto = _todosOsBoletos.ExisteBoletosEmAberto();

		Assert.False(existeBoletoEmAberto);
	}

	[Fact]
	public void Deve_confirmar_que_nao_existe_boleto_em_aberto_quando_status_gerado()
	{
		LimparTabelasDoCenario();
		// Situacao stays 1 as in the open case and only the boleto status changes to G, which
		// shows both values take part in the check.
		MontarBoletoCompleto(boeStatus: "G", situacaoDoBoleto: 1);

		var existeBoletoEmAberto = _todosOsBoletos.ExisteBoletosEmAberto();

		Assert.False(existeBoletoEmAberto);
	}

	#endregion

	#region ObterBoletosPor com filtros

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_codigo_de_barras()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// The barcode must equal the one the fixture row writes; any other value returns no
		// boletos and Assert.Single fails.
		var filtro = new FiltroBoletoPorCodigoDeBarras
		{
			CodigoDeBarras = "00190000090123456789012345678901234567890199"
		};

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_contrato()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// Like every filter value in this region, 10 has to match the fixture row's field, so a
		// change to DadosDeBoletoParaTeste requires updating these literals as well.
		var filtro = new FiltroBoletoPorContrato { CodigoDoContrato = 10 };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_filial()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorFilial { CodigoDaFilial = [1] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_forma_de_pagamento_banco()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorFormaDePagamentoBanco { FormaDePagamentoBanco = 1 };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_fornecedor()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorFornecedor { CardCode = "F000001" };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_gerado_pelo_addOn()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// This filter takes no value; the scenario row is selected only because it satisfies the
		// filter's own built-in condition.
		var filtro = new FiltroBoletoPorGeradoPeloAddOn();

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_grupo_parceiro()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorGrupoParceiro { GrupoParceiro = 1 };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_ids()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// The filter form of the id lookup, using the same key 5001 as the ObterPor(List<int>)
		// test.
		var filtro = new FiltroBoletoPorIds { ListaDeIds = [5001] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_meios_de_pagamento()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorMeiosDePagamento { MeiosDePagamento = [1] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_numero()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorNumero { NumeroBoleto = 100 };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_projeto()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorProjeto { ProjetoId = "PROJ1" };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_protocolo_de_pagamento_online()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorProtocoloPagamentoOnline { Protocolos = ["PROTO-001"] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_situacao()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// SituacaoIds 1 matches the default situacaoDoBoleto that MontarBoletoCompleto writes into
		// the payment row.
		var filtro = new FiltroBoletoPorSituacao { SituacaoIds = [1] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_status()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// The default boleto status is G, so this asserts that status id 1 selects that boleto.
		var filtro = new FiltroBoletoPorStatus { StatusIds = [1] };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_tipo_de_pagamento()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		var filtro = new FiltroBoletoPorTipoDePagamento { TipoDePagamento = 1 };

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boleto_por_filtro_de_vencimento()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// The window runs from today to ten days ahead, so the fixture's due date has to fall
		// inside it relative to the day the test runs.
		var filtro = new FiltroBoletoPorVencimento
		{
			DataDeInicio = DateTime.Today,
			DataDeTermino = DateTime.Today.AddDays(10)
		};

		var boletos = _todosOsBoletos.ObterBoletosPor(filtro);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	[Fact]
	public void Deve_ser_possivel_obter_boletos_sem_nenhum_filtro()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		var objetoEsperado = DadosDeBoletoParaTeste.ObterBoletoEsperado();

		// An empty filter collection applies no condition, so the single scenario row comes back.
		var boletos = _todosOsBoletos.ObterBoletosPor([]);

		Assert.Single(boletos);
		ValidarBoleto(objetoEsperado, boletos.First());
	}

	#endregion

	#region Repositorio

	[Fact]
	public void Deve_ser_possivel_obter_boleto_do_banco()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// Reads through the test database helper, bypassing ITodosOsBoletos, so this only checks
		// that Boleto rows load from the inserted data.
		var objetoDoBanco = _banco.ObterTodos<Boleto>();

		Assert.NotNull(objetoDoBanco);
		Assert.NotEmpty(objetoDoBanco);
	}

	[Fact]
	public void Deve_preencher_a_data_de_pagamento_do_boleto_pago_a_partir_da_transacao_do_sap()
	{
		LimparTabelasDoCenario();
		// Sets up a paid boleto, status P with situacao 5, before the transaction rows are added.
		MontarBoletoCompleto(boeStatus: "P", situacaoDoBoleto: 5);

		var dataPagamentoEsperada = DateTime.Today.AddDays(-1);

		// Transaction 1 carries the posting date, yesterday; the line row below links transaction
		// 1 to boleto 5001, and DataPagamento is expected to equal that posting date.
		_banco.Inserir(TabelaTransacaoBoleto, DadosDeBoletoParaTeste.ObterTransacaoBoletoOBOT(transacaoId: 1, dataLancamento: dataPagamentoEsperada));
		_banco.Inserir(TabelaTransacaoBoletoLinha, DadosDeBoletoParaTeste.ObterTransacaoBoletoLinhaBOT1(numeroBoleto: 1, transacaoId: 1, boletoId: 5001));

		var boleto = _todosOsBoletos.ObterPor(boeKey: 5001);

		Assert.NotNull(boleto);
		Assert.Equal(dataPagamentoEsperada, boleto.DataPagamento);
	}

	[Fact]
	public void Nao_deve_preencher_a_data_de_pagamento_quando_boleto_pago_nao_possui_transacao_correspondente()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto(boeStatus: "P", situacaoDoBoleto: 5);

		// Same paid boleto as the previous test but with no transaction rows, so DataPagamento has
		// to stay null.
		var boleto = _todosOsBoletos.ObterPor(boeKey: 5001);

		Assert.NotNull(boleto);
		Assert.Null(boleto.DataPagamento);
	}

	[Fact]
	public void Deve_paginar_a_consulta_quando_a_quantidade_de_ids_atinge_o_maximo_de_paginacao()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// Builds 2000 distinct ids: 1 to 2000 with the first replaced by 5001, giving 5001, 2, 3
		// and so on up to 2000. Since 5001 lies outside 1 to 2000 no duplicate appears, and it is
		// the only id with a row. Per the test name, 2000 reaches the paging limit, so the match
		// must survive the query being split into batches.
		var idsEmLote = Enumerable.Range(start: 1, count: 2000).ToList();
		idsEmLote[0] = 5001;

		var boletos = _todosOsBoletos.ObterPor(idsEmLote);

		Assert.NotEmpty(boletos);
		Assert.Contains(boletos, b => b.BoeKey == 5001);
	}

	#endregion

	#region TesteDoBanco

	[Fact]
	public void Deve_ser_possivel_obter_boleto_do_banco_por_id()
	{
		LimparTabelasDoCenario();
		MontarBoletoCompleto();

		// Reads by predicate through the test helper, checking the BoeKey column independently of
		// the repository's queries.
		var objetoDoBanco = _banco.ObterPor<Boleto>(x => x.BoeKey == 5001);

		Assert.NotNull(objetoDoBanco);
		Assert.Equal(5001, objetoDoBanco.BoeKey);
	}

	#endregion

	#region Testes dos filtros com expressões (cobrindo ObterExpressaoLambdaParaFiltro)

	[Fact]
	public void FiltroBoletoPorVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
	{
		var filtro = new FiltroBoletoPorVencimento
		{
			DataDeTermino = DateTime.Today
		};

		// The filter is called through its FiltroBoleto base type and compiled to a delegate, so
		// LINQ to Objects applies it to the in-memory boletos with no database involved.
		var resultado = DadosDeBoletoParaTeste.ObterBoletosParaTesteDeFiltro()
			.Where(((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro().Compile())
			.ToList();

		// With only an end date, keys 1 and 3 pass. Key 1 also passes the start-only test below,
		// so with today as the bound, a boleto on the boundary is included on both sides.
		Assert.Equal(2, resultado.Count);
		Assert.Contains(resultado, b => b.BoeKey == 1);
		Assert.Contains(resultado, b => b.BoeKey == 3);
	}

	[Fact]
	public void FiltroBoletoPorVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
	{
		var filtro = new FiltroBoletoPorVencimento
		{
			DataDeInicio = DateTime.Today
		};

		var resultado = DadosDeBoletoParaTeste.ObterBoletosParaTesteDeFiltro()
			.Where(((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro().Compile())
			.ToList();

		// With only a start date, keys 1 and 2 pass; key 3, which passed the end-only filter, is
		// excluded here.
		Assert.Equal(2, resultado.Count);
		Assert.Contains(resultado, b => b.BoeKey == 1);
		Assert.Contains(resultado, b => b.BoeKey == 2);
	}

	[Fact]
	public void FiltroBoletoPorVencimento_deve_retornar_nulo_quando_sem_nenhuma_data()
	{
		var filtro = new FiltroBoletoPorVencimento();

		// A null expression means the filter adds no condition; it is asserted directly, since
		// calling Compile on null would throw NullReferenceException.
		var expressao = ((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro();

		Assert.Null(expressao);
	}

	[Fact]
	public void FiltroBoletoPorStatus_deve_combinar_multiplos_status_com_clausula_or()
	{
		var filtro = new FiltroBoletoPorStatus
		{
			StatusIds = [1, 3]
		};

		// A boleto passes when its status matches any listed id: ids 1 and 3 together yield keys 1
		// and 2, while id 2 alone, in the next test, yields only key 3.
		var resultado = DadosDeBoletoParaTeste.ObterBoletosParaTesteDeFiltro()
			.Where(((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro().Compile())
			.ToList();

		Assert.Equal(2, resultado.Count);
		Assert.Contains(resultado, b => b.BoeKey == 1);
		Assert.Contains(resultado, b => b.BoeKey == 2);
	}

	[Fact]
	public void FiltroBoletoPorStatus_deve_filtrar_por_status_pago()
	{
		var filtro = new FiltroBoletoPorStatus
		{
			StatusIds = [2]
		};

		var resultado = DadosDeBoletoParaTeste.ObterBoletosParaTesteDeFiltro()
			.Where(((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro().Compile())
			.ToList();

		Assert.Single(resultado);
		Assert.Equal(3, resultado.First().BoeKey);
	}

	[Fact]
	public void FiltroBoletoPorStatus_deve_retornar_nulo_quando_lista_de_status_vazia()
	{
		var filtro = new FiltroBoletoPorStatus
		{
			StatusIds = []
		};

		// An empty StatusIds list produces no expression at all, rather than one that rejects
		// every boleto.
		var expressao = ((FiltroBoleto)filtro).ObterExpressaoLambdaParaFiltro();

		Assert.Null(expressao);
	}

	#endregion

	/// <summary>
	/// Compares each property separately so a failing assertion names the exact field that differs;
	/// Assert.Equal throws at the first mismatch, so later fields go unchecked in that run. A
	/// property added to Boleto is not compared until a line is added here.
	/// </summary>
	private static void ValidarBoleto(Boleto objetoEsperado, Boleto objetoDoBanco)
	{
		Assert.Equal(objetoEsperado.BoeKey, objetoDoBanco.BoeKey);
		Assert.Equal(objetoEsperado.BoeNum, objetoDoBanco.BoeNum);
		Assert.Equal(objetoEsperado.BoeStatus, objetoDoBanco.BoeStatus);
		Assert.Equal(objetoEsperado.BoeType, objetoDoBanco.BoeType);
		Assert.Equal(objetoEsperado.DueDate, objetoDoBanco.DueDate);
		Assert.Equal(objetoEsperado.PmntDate, objetoDoBanco.PmntDate);
		Assert.Equal(objetoEsperado.PmntNum, objetoDoBanco.PmntNum);
		Assert.Equal(objetoEsperado.BoeSum, objetoDoBanco.BoeSum);
		Assert.Equal(objetoEsperado.BoeSumSC, objetoDoBanco.BoeSumSC);
		Assert.Equal(objetoEsperado.CardCode, objetoDoBanco.CardCode);
		Assert.Equal(objetoEsperado.CardName, objetoDoBanco.CardName);
		Assert.Equal(objetoEsperado.BoeAcct, objetoDoBanco.BoeAcct);
		Assert.Equal(objetoEsperado.TotalWords, objetoDoBanco.TotalWords);
		Assert.Equal(objetoEsperado.Signature, objetoDoBanco.Signature);
		Assert.Equal(objetoEsperado.Address, objetoDoBanco.Address);
		Assert.Equal(objetoEsperado.CreateDate, objetoDoBanco.CreateDate);
		Assert.Equal(objetoEsperado.TaxDate, objetoDoBanco.TaxDate);
		Assert.Equal(objetoEsperado.DataSource, objetoDoBanco.DataSource);
		Assert.Equal(objetoEsperado.BPBankCod, objetoDoBanco.BPBankCod);
		Assert.Equal(objetoEsperado.BPBankNam, objetoDoBanco.BPBankNam);
		Assert.Equal(objetoEsperado.BPBankBrnc, objetoDoBanco.BPBankBrnc);
		Assert.Equal(objetoEsperado.BPBankAct, objetoDoBanco.BPBankAct);
		Assert.Equal(objetoEsperado.BPBankCtr, objetoDoBanco.BPBankCtr);
		Assert.Equal(objetoEsperado.Comments, objetoDoBanco.Comments);
		Assert.Equal(objetoEsperado.PayMethCod, objetoDoBanco.PayMethCod);
		Assert.Equal(objetoEsperado.PymMethNam, objetoDoBanco.PymMethNam);
		Assert.Equal(objetoEsperado.Usuario, objetoDoBanco.Usuario);
		Assert.Equal(objetoEsperado.TipoTransf, objetoDoBanco.TipoTransf);
		Assert.Equal(objetoEsperado.CodigoBanco, objetoDoBanco.CodigoBanco);
		Assert.Equal(objetoEsperado.TipoBoleto, objetoDoBanco.TipoBoleto);
		Assert.Equal(objetoEsperado.NumeroDoDocumento, objetoDoBanco.NumeroDoDocumento);
		Assert.Equal(objetoEsperado.VlDescAntecip1, objetoDoBanco.VlDescAntecip1);
		Assert.Equal(objetoEsperado.PrcDescAntecip1, objetoDoBanco.PrcDescAntecip1);
		Assert.Equal(objetoEsperado.VlDescAntecip2, objetoDoBanco.VlDescAntecip2);
		Assert.Equal(objetoEsperado.PrcDescAntecip2, objetoDoBanco.PrcDescAntecip2);
		Assert.Equal(objetoEsperado.CodigoContaDoForn, objetoDoBanco.CodigoContaDoForn);
		Assert.Equal(objetoEsperado.NumeroDaConta, objetoDoBanco.NumeroDaConta);
		Assert.Equal(objetoEsperado.NumeroDaAgencia, objetoDoBanco.NumeroDaAgencia);
		Assert.Equal(objetoEsperado.Finalidade, objetoDoBanco.Finalidade);
		Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
		Assert.Equal(objetoEsperado.TipoMeioPagamento, objetoDoBanco.TipoMeioPagamento);
		Assert.Equal(objetoEsperado.SegmentoDoBoleto, objetoDoBanco.SegmentoDoBoleto);
		Assert.Equal(objetoEsperado.FormaDePagamentoBanco, objetoDoBanco.FormaDePagamentoBanco);
		Assert.Equal(objetoEsperado.FavorecidoBanco, objetoDoBanco.FavorecidoBanco);
		Assert.Equal(objetoEsperado.FavorecidoAgencia, objetoDoBanco.FavorecidoAgencia);
		Assert.Equal(objetoEsperado.FavorecidoConta, objetoDoBanco.FavorecidoConta);
		Assert.Equal(objetoEsperado.CodigoDaReceita, objetoDoBanco.CodigoDaReceita);
		Assert.Equal(objetoEsperado.IdentificadorFgts, objetoDoBanco.IdentificadorFgts);
		Assert.Equal(objetoEsperado.TipoDePagamentoBanco, objetoDoBanco.TipoDePagamentoBanco);
		Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
		Assert.Equal(objetoEsperado.ValorPrincipal, objetoDoBanco.ValorPrincipal);
		Assert.Equal(objetoEsperado.ValorDeMulta, objetoDoBanco.ValorDeMulta);
		Assert.Equal(objetoEsperado.ValorDeJuros, objetoDoBanco.ValorDeJuros);
		Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
		Assert.Equal(objetoEsperado.ItemDeFormulario, objetoDoBanco.ItemDeFormulario);
		Assert.Equal(objetoEsperado.BeneficiarioDePagamento, objetoDoBanco.BeneficiarioDePagamento);
		Assert.Equal(objetoEsperado.CnpjContribuinte, objetoDoBanco.CnpjContribuinte);
		Assert.Equal(objetoEsperado.CpfCnpj, objetoDoBanco.CpfCnpj);
		Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
		Assert.Equal(objetoEsperado.PermitirPagaBoletoMultaJuros, objetoDoBanco.PermitirPagaBoletoMultaJuros);
		Assert.Equal(objetoEsperado.ValorOutraEntidade, objetoDoBanco.ValorOutraEntidade);
		Assert.Equal(objetoEsperado.SituacaoDoBoleto, objetoDoBanco.SituacaoDoBoleto);
		Assert.Equal(objetoEsperado.CodigoDoContrato, objetoDoBanco.CodigoDoContrato);
		Assert.Equal(objetoEsperado.QuantidadeAssinaturas, objetoDoBanco.QuantidadeAssinaturas);
		Assert.Equal(objetoEsperado.CodigoBarras, objetoDoBanco.CodigoBarras);
		Assert.Equal(objetoEsperado.LinhaDigitavel, objetoDoBanco.LinhaDigitavel);
		Assert.Equal(objetoEsperado.TipoConta, objetoDoBanco.TipoConta);
		Assert.Equal(objetoEsperado.TipoContaFornecedor, objetoDoBanco.TipoContaFornecedor);
		Assert.Equal(objetoEsperado.TipoChavePixId, objetoDoBanco.TipoChavePixId);
		Assert.Equal(objetoEsperado.TipoChavePix, objetoDoBanco.TipoChavePix);
		Assert.Equal(objetoEsperado.ChavePix, objetoDoBanco.ChavePix);
		Assert.Equal(objetoEsperado.QrCodePix, objetoDoBanco.QrCodePix);
		Assert.Equal(objetoEsperado.TxIdPix, objetoDoBanco.TxIdPix);
		Assert.Equal(objetoEsperado.LinkUrlPix, objetoDoBanco.LinkUrlPix);
		Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
		Assert.Equal(objetoEsperado.NossoNumeroBanco, objetoDoBanco.NossoNumeroBanco);
		Assert.Equal(objetoEsperado.AutenticacaoPagamento, objetoDoBanco.AutenticacaoPagamento);
		Assert.Equal(objetoEsperado.TipoIdentificacaoContribuite, objetoDoBanco.TipoIdentificacaoContribuite);
		Assert.Equal(objetoEsperado.DividaAtivaEtiqueta, objetoDoBanco.DividaAtivaEtiqueta);
		Assert.Equal(objetoEsperado.NumeroParcelaNotificacao, objetoDoBanco.NumeroParcelaNotificacao);
		Assert.Equal(objetoEsperado.ProtocoloPagamentoOnline, objetoDoBanco.ProtocoloPagamentoOnline);
		Assert.Equal(objetoEsperado.DataCriacaoPagamento, objetoDoBanco.DataCriacaoPagamento);
		Assert.Equal(objetoEsperado.CentrosDeCusto, objetoDoBanco.CentrosDeCusto);
		Assert.Equal(objetoEsperado.IdentificacaoJudicial, objetoDoBanco.IdentificacaoJudicial);
		Assert.Equal(objetoEsperado.DonoTitular, objetoDoBanco.DonoTitular);
		Assert.Equal(objetoEsperado.DonoTitularNome, objetoDoBanco.DonoTitularNome);
		Assert.Equal(objetoEsperado.PermitirRiscoSacado, objetoDoBanco.PermitirRiscoSacado);
		Assert.Equal(objetoEsperado.TaxaAntecipacao, objetoDoBanco.TaxaAntecipacao);
		Assert.Equal(objetoEsperado.NumeroDaNota, objetoDoBanco.NumeroDaNota);
		Assert.Equal(objetoEsperado.SerieStr, objetoDoBanco.SerieStr);
		Assert.Equal(objetoEsperado.DataReferenciaNota, objetoDoBanco.DataReferenciaNota);
		Assert.Equal(objetoEsperado.ContaPagarId, objetoDoBanco.ContaPagarId);
		Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
		Assert.Equal(objetoEsperado.TotalMoedaEstrangeira, objetoDoBanco.TotalMoedaEstrangeira);
		Assert.Equal(objetoEsperado.GrupoParceiro, objetoDoBanco.GrupoParceiro);
		Assert.Equal(objetoEsperado.NomeDoTerceiro, objetoDoBanco.NomeDoTerceiro);
		Assert.Equal(objetoEsperado.InscricaoTerceiro, objetoDoBanco.InscricaoTerceiro);
		Assert.Equal(objetoEsperado.TipoInscricaoTerceiro, objetoDoBanco.TipoInscricaoTerceiro);
		Assert.Equal(objetoEsperado.IdentificadorTedJudicial, objetoDoBanco.IdentificadorTedJudicial);
		Assert.Equal(objetoEsperado.Operacao, objetoDoBanco.Operacao);
		Assert.Equal(objetoEsperado.CodigoSwiftContaParceiro, objetoDoBanco.CodigoSwiftContaParceiro);
		Assert.Equal(objetoEsperado.CodigoSwiftContaEmpresa, objetoDoBanco.CodigoSwiftContaEmpresa);
		Assert.Equal(objetoEsperado.LinkComprovante, objetoDoBanco.LinkComprovante);
		// The five ...Enum properties are checked last; both these and the raw fields above must
		// match the expected boleto.
		Assert.Equal(objetoEsperado.BoeStatusEnum, objetoDoBanco.BoeStatusEnum);
		Assert.Equal(objetoEsperado.TipoTransfEnum, objetoDoBanco.TipoTransfEnum);
		Assert.Equal(objetoEsperado.TipoMeioPagamentoEnum, objetoDoBanco.TipoMeioPagamentoEnum);
		Assert.Equal(objetoEsperado.TipoDePagamentoBancoEnum, objetoDoBanco.TipoDePagamentoBancoEnum);
		Assert.Equal(objetoEsperado.BoletoSituacaoEnum, objetoDoBanco.BoletoSituacaoEnum);
	}
}
