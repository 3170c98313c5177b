/*
 * Constant string codes for card operadoras, written as three-digit zero-padded text.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
    public static class CodigosDeOperadorasDeCartao
    {
		/// <summary>
		/// The codes are strings, so matching is textual: "001" and "1" are different values, and
		/// the leading zeros must be kept.
		/// </summary>
		public const string Rede = "001";
		public const string Cielo = "002";
		public const string Accesstage = "003";
		public const string Stone = "004";
		public const string Braspag = "005";
		public const string Amex = "006";
		public const string GetNet = "007";
		public const string Pago = "008";
		public const string Safrapay = "009";
		public const string PagSeguro = "010";
		public const string SoftwareExpress = "011";
		public const string Equalss = "012";
		public const string LinxPay = "013";
		public const string Sorocred = "014";
		public const string EExtrato = "015";
        public const string PagarMe = "016";
        public const string WynkPay = "017";
        public const string BancoRendimento = "018";
        public const string Adyen = "019";
        public const string Belluno = "020";
        public const string Zoop = "021";
        public const string PagSeguroApi = "022";
        public const string Yapay = "023";
        public const string EExtratoApi = "024";
        public const string Stripe = "025";
        public const string Fiserv = "026";
        public const string Mooz = "027";
		/// <summary>
		/// MercadoPago uses "323", outside the consecutive 001–027 run above, so code that assumes
		/// a contiguous range or builds the next code by incrementing would not reach it.
		/// </summary>
		public const string MercadoPago = "323";
    }
}
