/*
 * Title status codes as strings; VENCIDO_A_VENCER is the one-character "1" while the rest use two
 * characters, so matching must be exact and "01" is not "1".
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco
{
	public static class TipoDeStatusDoTituloBradesco
	{
		public const string VENCIDO_A_VENCER = "1";
		public const string PAGO = "60";
		public const string PAGO_NO_DIA = "13";
		public const string PAGO_EM_CARTORIO = "61";
		public const string COM_PAGAMENTO_VINCULADO = "02";
		public const string COM_PAGTO_VINCULADO_E_INSTRUCAO_AGENDADA = "03";
		public const string BAIXA_POR_RESGISTRO_DUPLICADO = "52";
		public const string PAGO_POR_QR_CODE = "51";
	}
}
