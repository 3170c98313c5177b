/*
 * Carries the reply of a successful boleto registration as a flat set of public properties with no
 * behaviour. Strings default to null and decimals to 0, so an absent field reads as null or zero.
 * The amounts are stored side by side and nothing here ties them together; valorCobrado is not
 * computed from valorTitulo or the others.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoleto
{
    public class RetornoSucessoRegistroBoletoBradescoV10
    {
		public string status { get; set; } = null;
		public string transacao { get; set; } = null;
		public string mensagem { get; set; } = null;
		public string causa { get; set; } = null;
		public string indicNomeCedente { get; set; } = null;
		public string nomeCedente { get; set; } = null;
		public string nroProtocolo { get; set; } = null;
		/// <summary>
		/// The amounts are decimals, which keep cents exact where double would not: 10.10 minus
		/// 0.10 stays exactly 10.00.
		/// </summary>
		public decimal valorTitulo { get; set; } = 0;
		public decimal valorDesconto { get; set; } = 0;
		public decimal valorAbatimento { get; set; } = 0;
		public decimal valorBonificacao { get; set; } = 0;
		public decimal valorMulta { get; set; } = 0;
		public decimal valorJuros { get; set; } = 0;
		public decimal valorCobrado { get; set; } = 0;
		/// <summary>
		/// dataVctoTitlo and dataQuitacao are raw strings; nothing here parses them or checks their
		/// order.
		/// </summary>
		public string dataVctoTitlo { get; set; } = null;
		public string dataQuitacao { get; set; } = null;
		public string linhaDigitavel1 { get; set; } = null;
		public string linhaDigitavel2 { get; set; } = null;
		public string liberaCredito { get; set; } = null;
		public string codigoCip { get; set; } = null;
		public string bcoCtlzProt { get; set; } = null;
		public string agnCtlzProt { get; set; } = null;
		public string nomeAgnCtlzProt { get; set; } = null;
		public string endAgnCtlzProt { get; set; } = null;
		public string dataInstrProt { get; set; } = null;
		public string dataEnvioCart { get; set; } = null;
		public string protocoloCart { get; set; } = null;
		public string numeroCart { get; set; } = null;
		public string cnpjCpfSacado { get; set; } = null;
		public string nomeCliDebito { get; set; } = null;
		/// <summary>
		/// Unlike the decimal amounts above, valorPgtoMin and valorPgtoMax are strings, so
		/// comparing either with valorCobrado needs a parse first; the validation reply class holds
		/// its minimum and maximum as decimals instead.
		/// </summary>
		public string valorPgtoMin { get; set; } = null;
		public string valorPgtoMax { get; set; } = null;
		public string indComSemRegis { get; set; } = null;
		public string indTitVencd { get; set; } = null;
		public string aceitaPgtoCheque { get; set; } = null;
		public string nomeFantasiaBenef { get; set; } = null;
		public string cpfCnpjBenef { get; set; } = null;
		public string cpfCnpjFilialBenef { get; set; } = null;
		public string cpfCnpjCntrlBenef { get; set; } = null;
		public string nomeSacadorAval { get; set; } = null;
		public string cpfCnpjAval { get; set; } = null;
		public string cpfCnpjFilialAval { get; set; } = null;
		public string cpfCnpjCntrlAval { get; set; } = null;
		public string nomePagador { get; set; } = null;
		public string nomeBancoBenef { get; set; } = null;
		public string nomeBancoReceb { get; set; } = null;
		public string codBancoReceb { get; set; } = null;
		public string cpfCnpjPgto { get; set; } = null;
		public string cpfCnpjFilialPgto { get; set; } = null;
		public string cpfCnpjCntrlPgto { get; set; } = null;
		public string indicPagtoContg { get; set; } = null;

	}
}
