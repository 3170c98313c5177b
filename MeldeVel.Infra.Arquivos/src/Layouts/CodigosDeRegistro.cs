/*
 * Record codes as two-character zero-padded strings, so "2" would not match ZERO_DOIS; compare the
 * exact text.
 */
namespace MeldeVel.Infra.Arquivos.Layouts
{
	public static class CodigosDeRegistro
	{
		public const string ZERO_DOIS = "02";
		public const string ZERO_TRES = "03";
		public const string ZERO_QUATRO = "04";
		public const string CINQUETA_E_UM = "51";
		public const string CINQUETA_E_DOIS = "52";

		public const string NOVENTA_E_NOVE = "99";
	}
}
