/*
 * String values for version 2.0 of a charges API: a public class for request values such as charge
 * kind, fee kind and delivery channel, and an internal class, visible only inside this assembly,
 * for charge status values.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20
{
	public static class ConstantesBtgCobrancasV20
	{
		public const string TipoBoleto = "BANKSLIP";
		public const string TipoBolePix = "BANKSLIP_QRCODE";
		public const string NaoAplicavel = "NOT_APPLICABLE";
		public const string ValorFixo = "FIXED_VALUE";
		public const string ValorFixoPorDia = "FIXED_VALUE_PER_DAY";
		public const string Percentual = "PERCENTAGE";
		public const string PercentualPorMes = "PERCENTAGE_PER_MONTH";
		public const string MeioEntregaEmail = "Email";
	}

	internal static class StatusCobrancaBtgV20
	{
		public const string Criada = "CREATED";
		public const string Processando = "PROCESSING";
		public const string Paga = "PAID";
		public const string Cancelada = "CANCELED";
		/// <summary>
		/// Holds the double-l spelling beside Cancelada; a test meant to catch either spelling must
		/// compare with both constants.
		/// </summary>
		public const string CanceladaAlternativo = "CANCELLED";
		public const string Expirada = "EXPIRED";
		public const string Falha = "FAILED";

		public const string Atualizada = "UPDATED";
		public const string Atualizando = "UPDATING";
		public const string FalhaNaAtualizacao = "UPDATE_FAILED";
		public const string FalhaNoCancelamento = "CANCEL_FAILED";
		public const string Estornada = "RETURNED";
		public const string Cancelando = "CANCELING";
	}
}
