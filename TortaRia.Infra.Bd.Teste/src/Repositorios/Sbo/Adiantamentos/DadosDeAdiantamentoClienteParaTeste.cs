/*
 * Builds one fixed customer advance for repository tests; its dates come from DateTime.Today, so
 * they shift with the day the tests run, and the due date always falls 30 days after.
 */
using MeldeVel.Dominio.Sbo.Adiantamentos;
using System;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos;

public static class DadosDeAdiantamentoClienteParaTeste
{
	public static AdiantamentoCliente ObterAdiantamentoClienteParaTeste()
	{
		return new AdiantamentoCliente
		{
			FilialId = 1,
			ParceiroCodigo = "C000001",
			ParceiroNome = "Cliente Teste",
			DataDocumento = DateTime.Today,
			DataLancamento = DateTime.Today,
			DataVencimento = DateTime.Today.AddDays(30),
			ContaContabil = "1.1.1.01",
			ItemCodigo = "ITEM01",
			ValorPago = 1000,
			FormaDePagamento = "DINHEIRO",
			Comentarios = "Adiantamento de teste",
		};
	}
}
