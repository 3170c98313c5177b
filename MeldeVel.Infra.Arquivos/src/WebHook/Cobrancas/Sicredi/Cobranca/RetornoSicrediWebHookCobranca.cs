/*
 * Shape of one Sicredi billing notification body, plus the set of movimento values treated as
 * settlements. The processor switches on movimento against StatusSicredi and converts the two
 * int-array dates through an extension. It copies nossoNumero, valorLiquidacao, valorDesconto,
 * valorJuros and valorMulta into the document and its occurrence. The whole raw body is kept on
 * the document as JSON.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    public class RetornoSicrediWebHookCobranca
    {
        public string id { get; set; }
        public string agencia { get; set; }
        public string dataRegistro { get; set; }
        public string nossoNumero { get; set; }
        /// <summary>
        /// Compared with the StatusSicredi constants by exact, case-sensitive string match.
        /// </summary>
        public string movimento { get; set; }
        public string dataVencimento { get; set; }
        public string idMovi { get; set; }
        public string idEventoWebhook { get; set; }
        public decimal valorOriginal { get; set; }
        public decimal valorDesconto { get; set; }
        public decimal valorPagoSacado { get; set; }
        public decimal valorLiquidacao { get; set; }
        public decimal valorJuros { get; set; }
        public decimal valorMulta { get; set; }
        public decimal valorAbatimento { get; set; }
        public int numeroConvenio { get; set; }
        public int numeroOperacao { get; set; }
        public int carteiraConvenio { get; set; }
        public int variacaoCarteiraConvenio { get; set; }
        public int codigoEstadoBaixaOperacional { get; set; }
        /// <summary>
        /// These dates arrive as integer arrays rather than strings, and the processor converts
        /// them with ConverteArrayPraDateTime.
        /// </summary>
        public int[] dataEvento { get; set; }
        public int[] dataPrevisaoPagamento { get; set; }
        public string dataAgendamento { get; set; }
        public int instituicaoAgendamento { get; set; }
        public int canalAgendamento { get; set; }
        public int codigoModalidadeBoleto { get; set; }
    }

    /// <summary>
    /// Each of these five values makes the processor report the boleto as Baixado.
    /// </summary>
    public class StatusSicredi
    {
        public const string LIQUIDACAO_PIX = "LIQUIDACAO_PIX";
        public const string LIQUIDACAO_REDE = "LIQUIDACAO_REDE";
        public const string LIQUIDACAO_COMPE_H5 = "LIQUIDACAO_COMPE_H5";
        public const string LIQUIDACAO_COMPE_H6 = "LIQUIDACAO_COMPE_H6";
        public const string LIQUIDACAO_COMPE_H8 = "LIQUIDACAO_COMPE_H8";
    }
}
