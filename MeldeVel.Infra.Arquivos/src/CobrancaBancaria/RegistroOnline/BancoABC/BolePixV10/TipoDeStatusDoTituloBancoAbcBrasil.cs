/*
 * Title status codes for the BolePix integration, held as zero-padded two-character strings, so
 * comparisons must use the padded form: "1" does not equal BAIXADO.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10
{
    public static class TipoDeStatusDoTituloBancoABCBrasil
    {
        public const string BAIXADO = "01";
        public const string BLOQUEADO_PARA_PAGAMENTO = "02";
        public const string BENEFICIARIO_INAPTO_NA_INSTITUICAO_EMISSORA = "03";
        public const string BENEFICIARIO_SEM_CADASTRO = "04";
        public const string BENEFICIARIO_EM_ANALISE_NA_INSTITUICAO_EMISSORA = "05";
        public const string LIMITE_DE_PAGAMENTOS_PARCIAIS_EXCEDIDO = "06";
        public const string BAIXA_OPERACIONAL_INTEGRAL_JA_REGISTRADA = "07";
        /// <summary>
        /// Numbering goes from "07" straight to "09"; no constant here holds "08".
        /// </summary>
        public const string SALDO_PARA_PAGAMENTO_PARCIAL_EXCEDIDO = "09";
        public const string BENEFICIARIO_INAPTO_EM_OUTRA_INSTITUICAO = "10";
        public const string BENEFICIARIO_EM_ANALISE_EM_OUTRA_INSTITUICAO = "11";
        public const string APTO = "12";
    }
}
