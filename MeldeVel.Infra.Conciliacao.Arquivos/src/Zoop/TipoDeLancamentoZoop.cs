/*
 * Enumerates Zoop entry kinds as two-digit, zero-padded string codes from "01" to "15". Because
 * they are strings, "4" would not equal Liquidacao, and only "04" would.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop
{
    public static class TipoDeLancamentoZoop
    {
        /// <summary>
        /// Related kinds are not contiguous. Confirmed settlement is "12", apart from the plain and
        /// advance settlements "04" and "05", and the chargeback variants "14" and "15" follow the
        /// plain reversal "13".
        /// </summary>
        public const string Previsao                                = "01";
        public const string PrevisaoDevidoAUmaAntecipacao           = "02";
        public const string PrevisaoDevidoAUmEstornoParcial         = "03";
        public const string Liquidacao                              = "04";
        public const string LiquidacaoDevidoAUmaAntecipacao         = "05";
        public const string Cancelamento                            = "06";
        public const string Disputa                                 = "07";
        public const string Exclusao                                = "08";
        public const string ExclusaoDevidoAUmCancelamentoParcial    = "09";
        public const string ExclusaoDevidoAUmaAntecipacao           = "10";
        public const string Reagendamento                           = "11";
        public const string LiquidacaoConfirmada                    = "12";
        public const string Estorno                                 = "13";
        public const string EstornoPorChargeback                    = "14";
        public const string CancelamentoPorChargeback               = "15";
    }
}
