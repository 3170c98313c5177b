/*
 * Integration tests for the order-payment repository: each test empties the payments table,
 * inserts one item from a single source (boletos, transfers between accounts or transfers to
 * clients) through Incluir, then checks the result either by reading rows straight from the table
 * or through the repository's ObterPor and Remover. Incluir takes the order code followed by the
 * three source lists, and each test fills one list and passes the other two empty. Every test uses
 * a different order code and clears the table first, so no test depends on rows left by another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasEntreContas;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento;

/// <summary>
/// xUnit does not run tests in parallel within the same named collection, which matters because
/// every test here clears and writes the same table; TesteFixture is supplied for this collection,
/// since the class declares no class fixture.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsPagamentosDaOrdemDePagamento
{
	private readonly ITodasOsPagamentosDaOrdemDePagamento _todosOsPagamentosDaOrdemDePagamento;
	private readonly IBancoDeDadosParaTeste _banco;

	/// <summary>
	/// Cleared at the start of every test, so a NotEmpty or Empty assertion reflects only that
	/// test's own insert.
	/// </summary>
	private const string TabelaPagamento = "IV_IB_PagamentosDaOrdemDePagamento";

	public TesteTodosOsPagamentosDaOrdemDePagamento(TesteFixture fixture)
	{
		// Both dependencies come from the fixture's service provider, so the repository and the
		// test database helper are resolved from the same container.
		_todosOsPagamentosDaOrdemDePagamento = fixture.Provider.GetRequiredService<ITodasOsPagamentosDaOrdemDePagamento>() ?? throw new Exception("Serviço ITodasOsPagamentosDaOrdemDePagamento não encontrados");
		_banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamentos_a_partir_de_uma_lista_de_boletos()
	{
		_banco.LimparTabela(TabelaPagamento);

		// The boleto is built with order code 20, the same code passed to Incluir below.
		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(1, 20, "0", "001", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(20, boletos, [], []);

		// Rows are read straight from the table rather than through the repository, so this test
		// checks only the write path.
		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
	}

	[Fact]
	public void Deve_ser_possivel_obter_pagamentos_pela_ordem_de_pagamento()
	{
		_banco.LimparTabela(TabelaPagamento);

		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(2, 21, "0", "001", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(21, boletos, [], []);

		var pagamentos = _todosOsPagamentosDaOrdemDePagamento.ObterPor(21);
		Assert.NotEmpty(pagamentos);
		// Checks that every returned row belongs to order 21, not merely that some row came back.
		Assert.All(pagamentos, p => Assert.Equal(21, p.CodigoDaOrdemDePagamento));
	}

	[Fact]
	public void Deve_ser_possivel_obter_pagamentos_por_uma_lista_de_ordens()
	{
		_banco.LimparTabela(TabelaPagamento);

		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(3, 22, "0", "001", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(22, boletos, [], []);

		// The list overload of ObterPor, here given a single-element collection expression.
		var pagamentos = _todosOsPagamentosDaOrdemDePagamento.ObterPor([22]);
		Assert.NotEmpty(pagamentos);
		Assert.All(pagamentos, p => Assert.Equal(22, p.CodigoDaOrdemDePagamento));
	}

	[Fact]
	public void Deve_ser_possivel_remover_pagamentos()
	{
		//preparação do banco
		_banco.LimparTabela(TabelaPagamento);

		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(4, 23, "0", "001", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(23, boletos, [], []);

		// First throws if Incluir wrote nothing, so a failed insert surfaces here rather than at
		// the final assertion.
		var pagamento = _banco.ObterTodos<PagamentoDaOrdemDePagamento>().First();
		// Remover is given payment codes (Codigo) taken from the stored rows, not order codes.
		_todosOsPagamentosDaOrdemDePagamento.Remover([pagamento.Codigo]);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();
		Assert.Empty(pagamentos);
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamento_com_endereco_do_favorecido_truncado_e_boleto_de_arrecadacao()
	{
		_banco.LimparTabela(TabelaPagamento);

		// The 60-, 160- and 260-character strings are passed in the address and city slots below;
		// the test asserts only that the insert succeeds and that FavorecidoBanco ends up 0.
		var enderecoTruncadoParaFavorecido = new string('A', 60);
		var enderecoTruncado = new string('B', 160);
		var enderecoTruncadoParaCidade = new string('C', 260);

		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(5, 26, "2", "001", "00190000090123456789012345678901234567890199", "001", enderecoTruncadoParaCidade, enderecoTruncadoParaFavorecido, enderecoTruncado, enderecoTruncado, enderecoTruncadoParaFavorecido, enderecoTruncado, "01310-100", enderecoTruncado, "SPX", DateTime.Today, DateTime.Today, true, "12345678900") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(26, boletos, [], []);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
		// FavorecidoBanco is expected to be 0 even though "001" is among the boleto's arguments.
		Assert.Equal(0, pagamentos.First().FavorecidoBanco);
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamento_com_boleto_bancario_e_codigo_de_banco_nao_numerico()
	{
		_banco.LimparTabela(TabelaPagamento);

		// Uses "ABC" in the slot that the test name calls a non-numeric bank code; only a
		// successful insert is asserted.
		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(6, 27, "1", "ABC", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(27, boletos, [], []);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamento_com_boleto_bancario_sem_codigo_de_barras_e_sem_codigo_de_banco()
	{
		_banco.LimparTabela(TabelaPagamento);

		// Both the bank-code and barcode arguments are empty strings, and the stored
		// FavorecidoBanco is then expected to be 0.
		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(8, 31, "1", "", "", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(31, boletos, [], []);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
		Assert.Equal(0, pagamentos.First().FavorecidoBanco);
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamento_com_codigo_de_banco_nao_numerico_e_tipo_de_boleto_nao_definido()
	{
		_banco.LimparTabela(TabelaPagamento);

		// Pairs the non-numeric "XYZ" with type "0", which the test name calls undefined;
		// FavorecidoBanco is again expected to be 0.
		var boletos = new List<Boleto> { DadosDeBoletoParaOrdemDePagamentoParaTeste.ObterBoleto(7, 28, "0", "XYZ", "00190000090123456789012345678901234567890199", "001", "Rua Teste, 100") };

		_todosOsPagamentosDaOrdemDePagamento.Incluir(28, boletos, [], []);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
		Assert.Equal(0, pagamentos.First().FavorecidoBanco);
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamentos_a_partir_de_uma_lista_de_transferencias_entre_contas()
	{
		_banco.LimparTabela(TabelaPagamento);

		var transferencias = new List<TransferenciaEntreConta>
		{
			DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta(BoletoStatus.NaoAutorizado, BoletoSituacao.NaoFoiLidoPeloContasAPagar, 1, "Rua", "Rua Teste", "Apto 1", "100", "Centro", "01000000", "Sao Paulo", "SP")
		};

		// The transfers go in the second list, the slot for transfers between accounts.
		_todosOsPagamentosDaOrdemDePagamento.Incluir(24, [], transferencias, []);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
		// The expected 20 is not among the arguments passed to the helper above, so it depends on
		// the data that helper builds.
		Assert.All(pagamentos, p => Assert.Equal(20, p.ContratoDestino));
	}

	[Fact]
	public void Deve_ser_possivel_incluir_pagamentos_a_partir_de_uma_lista_de_transferencias_para_cliente()
	{
		_banco.LimparTabela(TabelaPagamento);

		var transferencias = new List<TransferenciaParaCliente>
		{
			DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente(BoletoStatus.NaoAutorizado, BoletoSituacao.NaoFoiLidoPeloContasAPagar, true, 500, "Rua", "Rua das Flores", "Sala 10", "100", "Centro", "01000000", "Sao Paulo", "SP")
		};

		// The transfers go in the third list, the slot for transfers to clients.
		_todosOsPagamentosDaOrdemDePagamento.Incluir(25, [], [], transferencias);

		var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

		Assert.NotEmpty(pagamentos);
		// "C000001" is not passed above either; it comes from the data the transfer-to-client
		// helper builds.
		Assert.All(pagamentos, p => Assert.Equal("C000001", p.CodigoDoParceiro));
	}

    [Fact]
    public void Deve_ser_possivel_incluir_pagamento_de_transferencia_entre_contas_com_endereco_do_favorecido_truncado()
    {
        _banco.LimparTabela(TabelaPagamento);

        var enderecoTruncadoParaFavorecido = new string('A', 60);
        var enderecoTruncado = new string('B', 160);

        var transferencias = new List<TransferenciaEntreConta>
        {
            DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta(BoletoStatus.NaoAutorizado, BoletoSituacao.NaoFoiLidoPeloContasAPagar, 1, enderecoTruncadoParaFavorecido, enderecoTruncado, enderecoTruncado, enderecoTruncadoParaFavorecido, enderecoTruncado, "01310-100", enderecoTruncado, "SPX")
        };

        // Long address strings through the transfer-between-accounts path; only a successful
        // insert is asserted.
        _todosOsPagamentosDaOrdemDePagamento.Incluir(29, [], transferencias, []);

        var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

        Assert.NotEmpty(pagamentos);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_pagamento_de_transferencia_para_cliente_com_endereco_do_favorecido_truncado_e_sem_data_de_pagamento()
    {
        _banco.LimparTabela(TabelaPagamento);

        var enderecoTruncadoParaFavorecido = new string('A', 60);
        var enderecoTruncado = new string('B', 160);

        var transferencias = new List<TransferenciaParaCliente>
        {
            DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente(BoletoStatus.NaoAutorizado, BoletoSituacao.NaoFoiLidoPeloContasAPagar, false, 500, enderecoTruncadoParaFavorecido, enderecoTruncado, enderecoTruncado, enderecoTruncadoParaFavorecido, enderecoTruncado, "01310-100", enderecoTruncado, "SPX")
        };

        // Only a successful insert is asserted, not the stored date or address values.
        _todosOsPagamentosDaOrdemDePagamento.Incluir(30, [], [], transferencias);

        var pagamentos = _banco.ObterTodos<PagamentoDaOrdemDePagamento>();

        Assert.NotEmpty(pagamentos);
    }
}
