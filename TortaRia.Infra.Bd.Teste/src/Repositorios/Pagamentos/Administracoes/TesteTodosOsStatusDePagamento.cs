/*
 * Checks that every expected payment status pair is present in what the database-backed
 * ITodosOsStatusDePagamento returns. The repository is resolved from the shared fixture's service
 * provider when the test class is built.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

/// <summary>
/// Shares the collection with the other migration and repository tests, so they use the same
/// fixture and do not run in parallel.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsStatusDePagamento
{
	private readonly MeldeVel.Dominio.Pagamentos.Administracoes.ITodosOsStatusDePagamento _todosOsStatusDePagamento;

	public TesteTodosOsStatusDePagamento(TesteFixture fixture)
	{
		_todosOsStatusDePagamento = fixture.Provider.GetRequiredService<MeldeVel.Dominio.Pagamentos.Administracoes.ITodosOsStatusDePagamento>() ?? throw new Exception("Serviço ITodosOsStatusDePagamento não encontrados");
	}

	[Fact]
	public void Deve_ser_possivel_obter_todos_os_status_de_pagamento()
	{
		var statusPagamentoParaTeste = DadosDeStatusDePagamentoParaTeste.ObterStatusDePagamentoEsperados();

		var statusPagamentoDoBanco = _todosOsStatusDePagamento.ObterTodos();

		Assert.NotEmpty(statusPagamentoDoBanco);
		// Contains compares each whole key/value pair by equality, so extra statuses in the
		// database pass but a changed code or description fails.
		foreach (var kvpStatusPagamento in statusPagamentoParaTeste)
			Assert.Contains(kvpStatusPagamento, statusPagamentoDoBanco);
	}
}
