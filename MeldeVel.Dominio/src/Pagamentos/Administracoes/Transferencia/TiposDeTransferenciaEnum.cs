/*
 * Transfer kinds, each with a Portuguese caption in a Description attribute that
 * DescriptionAttribute can read. Because the number is what gets kept, a member's value must not
 * change once rows use it, and a new kind takes the next free number.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    /// <summary>
    /// Kind of a transfer; stored as a number with the slip (TipoTransf) and the transfers.
    /// </summary>
    public enum TiposDeTransferenciaEnum
    {
        /// <summary>
        /// Zero is the default of an unset int, so a transfer whose type was never set reads as
        /// Nenhum.
        /// </summary>
        [Description("Não Definido")]
        Nenhum = 0,
        [Description("Credito em Conta")]
        CreditoEmConta = 1,
        [Description("DOC COMPE")]
        DOC = 2,
        [Description("TED CIP")]
        TED_CIP = 3,
        [Description("TED STR")]
        TED_STR = 4,
        [Description("Conta Corrente")]
        CONTA_CORRENTE = 5,
        [Description("Conta Poupança")]
        CONTA_POUPANCA = 6,
        [Description("Pagamento Fora da Faixa")]
        PAGAMENTO_FORA_FAIXA = 7,
        [Description("Pix")]
        PIX = 8,
        [Description("Pix QR Code")]
        PIX_QRCODE = 9,
        [Description("PIX Transf. Próprio Banco")]
        PIXTransferenciaProprioBanco = 10,
        [Description("PIX Transf. Outro Banco")]
        PIXTransferenciaOutroBanco = 11,
        [Description("Boleto")]
        Boleto = 12,
        [Description("Investimento para Banco")]
        InvestimentoParaBanco = 13,
        [Description("Banco para Investimento")]
        BancoParaInvestimento = 14,
        [Description("Salário")]
        Salario = 15
    }
}
