/*
 * Layout version codes as strings, mostly zero-padded to three digits as in "040". A few are two
 * digits, such as VINTE_E_DOIS "22", QUARENTA "40", TRINTA_E_UM "31" and SESSENTA "60", and string
 * comparison treats "40" and "040" as different, so the constant chosen must match the exact text
 * a file carries.
 */
namespace MeldeVel.Infra.Arquivos.Layouts
{
	public static class VersaoDoLayoutDoArquivo
	{
		public const string ZERO_ZERO_ZERO = "000";
		public const string ZERO_ZERO_UM = "001";
		public const string ZERO_ZERO_SEIS = "006";
		public const string ZERO_ZERO_SETE = "007";
		public const string ZERO_DEZ = "010";
		public const string ZERO_DOZE = "012";
		public const string ZERO_DEZOITO = "018";
		public const string ZEROVINTE = "020";
		public const string VINTE_E_DOIS = "22";
		public const string ZEROTRINTA = "030";
		public const string ZEROTRINTAEUM = "031";
		public const string ZEROQUARENTA = "040";
		public const string ZEROQUARENTAEUM = "041";
		public const string ZEROSESSENTA = "060";
		public const string ZEROSESSENTA_E_SETE = "067";
		public const string ZEROOITENTA = "080";
		public const string QUARENTA_E_DOIS = "042";
		public const string QUARENTA_E_TRES = "043";
		public const string QUARENTA_E_CINCO = "045";
		public const string QUARENTA_E_SEIS = "046";
		public const string QUARENTA_E_SETE = "047";
		public const string ZERO_CINQUENTA = "050";
		public const string OITENTA_E_UM = "081";
		public const string OITENTA_E_DOIS = "082";
		public const string OITENTA_E_TRES = "083";
		public const string OITENTA_E_QUATRO = "084";
		public const string OITENTA_E_OITO = "088";
		public const string OITENTA_E_NOVE = "089";
		public const string OITENTA_E_SETE = "087";
		public const string QUARENTA = "40";
		/// <summary>
		/// Same value as ZEROTRINTA, "030", even though neighbouring QUARENTA and TRINTA_E_UM are
		/// two digits.
		/// </summary>
		public const string TRINTA = "030";
		public const string TRINTA_E_UM = "31";
		public const string SESSENTA = "60";
		public const string CENTO_E_UM = "101";
		public const string CENTO_E_TRES = "103";
		public const string CENTO_E_SETE = "107";
		public const string ZERO_NOVENTA = "090";
	}
}
