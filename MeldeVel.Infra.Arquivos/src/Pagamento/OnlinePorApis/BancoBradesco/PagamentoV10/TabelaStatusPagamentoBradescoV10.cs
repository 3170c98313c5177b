/*
 * Names payment status codes as string constants, and several codes share one meaning (Debitado is
 * 4, 6 or 9), so checks must test each one.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10
{
	public class TabelaStatusPagamentoBradescoV10
	{
		public const string ContaEncerrada = "0";
		public const string AgendadoUm = "1";
		public const string AgendadoDois = "2";
		public const string DebitadoQuatro = "4";
		public const string DebitadoSeis = "6";
		public const string DebitadoNove = "9";
		public const string SaldoInsuficiente = "5";
		public const string EmProcessamentoSete = "7";
		public const string EmProcessamentoOito = "8";
	}
}
