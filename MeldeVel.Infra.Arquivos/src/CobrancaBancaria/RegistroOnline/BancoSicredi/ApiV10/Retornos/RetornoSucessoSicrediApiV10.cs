/*
 * Maps a successful slip reply field by field. Every property, amounts and dates included, is a
 * string, so values reach callers unparsed and must be converted there.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    public class RetornoSucessoSicrediApiV10
    {
        public string linhaDigitavel { get; set; }

        public string codigoBanco { get; set; }

        public string nomeBeneficiario { get; set; }

        public string enderecoBeneficiario { get; set; }

        public string cpfCnpjBeneficiario { get; set; }

        public string cooperativaBeneficiario { get; set; }

        public string postoBeneficiario { get; set; }

        public string codigoBeneficiario { get; set; }

        public string dataDocumento { get; set; }

        public string seuNumero { get; set; }

        public string especieDocumento { get; set; }

        public string aceite { get; set; }

        public string dataProcessamento { get; set; }

        public string nossoNumero { get; set; }

        public string especie { get; set; }

        /// <summary>
        /// Kept as text, so conversion to a number and the choice of decimal separator are left to
        /// the caller.
        /// </summary>
        public string valorDocumento { get; set; }

        /// <summary>
        /// The due date is stored unparsed, like every other date in this type.
        /// </summary>
        public string dataVencimento { get; set; }

        public string nomePagador { get; set; }

        public string cpfCnpjPagador { get; set; }

        public string enderecoPagador { get; set; }

        public string dataLimiteDesconto { get; set; }

        public string valorDesconto { get; set; }

        public string jurosMulta { get; set; }

        public string instrucao { get; set; }

        public string informativo { get; set; }

        /// <summary>
        /// Both the barcode and linhaDigitavel are kept, so callers can use either form without
        /// deriving one from the other.
        /// </summary>
        public string codigoBarras { get; set; }
    }
}
