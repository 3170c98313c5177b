namespace MeldeVel.Infra.Arquivos.Layouts
{
	/// <summary>
	/// Record type codes as strings. Several names share one value: "1" is both
	/// REGISTRO_HEADER_DO_LOTE and REGISTRO_DETALHE1, "3" is shared by three constants, and "5" by
	/// REGISTRO_TRAILER_DO_LOTE, REGISTRO_DETALHE5 and REGISTRO_DETALHE5_OPCIONAL, so the type text
	/// alone cannot tell these names apart.
	/// </summary>
	public static class TiposDeRegistro
	{
		public const string REGISTRO_HEADER_DO_ARQUIVO = "0";
		/// <summary>
		/// Two characters, unlike REGISTRO_HEADER_DO_ARQUIVO, and the same value as
		/// REGISTRO_OPCIONAL_ZERO_UM.
		/// </summary>
		public const string REGISTRO_HEADER_DO_ARQUIVO01 = "01";
		public const string REGISTRO_TRAILER_DO_ARQUIVO = "9";
		public const string REGISTRO_HEADER_DO_LOTE = "1";
		public const string REGISTRO_DETALHE_DO_LOTE = "3";
		public const string REGISTRO_TRAILER_DO_LOTE = "5";
		/// <summary>
		/// Equal to REGISTRO_HEADER_DO_LOTE, so a C# switch using both as case labels fails to
		/// compile as a duplicate case; code must pick one per context.
		/// </summary>
		public const string REGISTRO_DETALHE1 = "1";
		public const string REGISTRO_DETALHE2 = "2";
		public const string REGISTRO_DETALHE3 = "3";
		public const string REGISTRO_DETALHE4 = "4";
		public const string REGISTRO_DETALHE11 = "11";
		public const string REGISTRO_DETALHE5 = "5";
		public const string REGISTRO_DETALHE6 = "6";
		public const string REGISTRO_DETALHE7 = "7";
		public const string REGISTRO_DETALHE8 = "8";
		public const string REGISTRO_DETALHE77 = "77";
		public const string REGISTRO_DETALHE85 = "85";
		public const string REGISTRO_DETALHE88 = "88";
		public const string REGISTRO_DETALHE2_OPCIONAL = "2";
		public const string REGISTRO_DETALHE3_OPCIONAL = "3";
		public const string REGISTRO_DETALHE4_OPCIONAL = "4";
		public const string REGISTRO_DETALHE5_OPCIONAL = "5";
		public const string REGISTRO_OPCIONAL_CINQUENTA_E_DOIS = "52";
		public const string REGISTRO_OPCIONAL_CINQUENTA_E_TRES = "53";
		public const string REGISTRO_OPCIONAL_ZERO_UM = "01";
		public const string REGISTRO_OPCIONAL_ZERO_DOIS = "02";
		public const string REGISTRO_OPCIONAL_ZERO_TRES = "03";
		public const string REGISTRO_OPCIONAL_QUATRO = "04";
		public const string REGISTRO_OPCIONAL_SESSENTA_E_CINCO = "65";
	}
}
