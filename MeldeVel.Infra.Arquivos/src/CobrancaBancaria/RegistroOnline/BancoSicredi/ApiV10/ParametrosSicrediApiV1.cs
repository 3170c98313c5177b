/*
 * Key names for API parameters such as start and end dates and account data, held as uppercase
 * strings; any key matching compares these exact texts.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
	public static class ParametrosSicrediApiV1
	{
		public const string DataInicial = "DATA_INICIAL";
		public const string DataFinal = "DATA_FINAL";
		public const string Conta = "CONTA";
		public const string Agencia = "AGENCIA";
		public const string CodigoBeneficiario = "CODIGO_BENEFICIARIO";
		public const string AgenciaDigito = "DIGITO_AGENCIA";
		public const string Convenio = "CONVENIO";
	}
}
