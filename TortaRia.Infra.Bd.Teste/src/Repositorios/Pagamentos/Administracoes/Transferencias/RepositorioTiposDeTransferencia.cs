/*
 * Verifies that the transfer-type repository returns each expected code and description.
 * DadosDeTipoDeTransferenciaParaTeste builds the expected pairs from TiposDeTransferenciaEnum
 * values cast to short plus their display text. The test resolves ITodosTipoDeTransferencia from
 * the shared fixture's provider and looks for each expected pair among the items ObterTodos
 * returns.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Transferencias;

public static class DadosDeTipoDeTransferenciaParaTeste
{
	/// <summary>
	/// Builds a new list on each call, keyed by the enum's numeric value, so renumbering the enum
	/// or editing a description here must be matched by the stored rows.
	/// </summary>
	public static List<KeyValuePair<short, string>> ObterTiposDeTransferenciaEsperados()
	{
		return
		[
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.Nenhum, "Não Definido"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.TED_CIP,       "TED CIP"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.TED_STR,       "TED STR"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.DOC,     "DOC COMPE"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.CreditoEmConta,     "Credito em Conta"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco, "PIX Transf. Próprio Banco"),
			new KeyValuePair<short, string>((short)TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco,     "PIX Transf. Outro Banco")
		];
	}
}

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTipoDeTransferencia
{
	private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;

	public TesteTodosOsTipoDeTransferencia(TesteFixture fixture)
	{
		_todosTipoDeTransferencia = fixture.Provider.GetRequiredService<ITodosTipoDeTransferencia>() ?? throw new Exception("Serviço ITodosTipoDeTransferencia não encontrados");
	}

	[Fact]
	public void Deve_ser_possivel_obter_todos_os_tipos_de_transferencia()
	{
		var tiposDeTransferenciaEsperados = DadosDeTipoDeTransferenciaParaTeste.ObterTiposDeTransferenciaEsperados();

		var tiposDeTransferenciaDoBanco = _todosTipoDeTransferencia.ObterTodos();

		Assert.NotEmpty(tiposDeTransferenciaDoBanco);
		// Items are matched on Codigo and Descricao rather than by object equality, so the
		// database may hold extra types, but each expected pair must appear with both fields
		// equal.
		foreach (var tipoEsperado in tiposDeTransferenciaEsperados)
			Assert.Contains(tiposDeTransferenciaDoBanco, t => t.Codigo == tipoEsperado.Key && t.Descricao == tipoEsperado.Value);
	}
}
