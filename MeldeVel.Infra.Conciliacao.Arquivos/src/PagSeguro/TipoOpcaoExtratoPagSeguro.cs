/*
 * Maps PagSeguro statement codes to display text across three layout versions, each split by
 * record kind: sale, payment and, in V2.0C and V2.01 only, advance. Each code constant sits
 * directly above its description constant.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro
{
    public static class TipoOpcaoExtratoPagSeguro
    {
        /// <summary>
        /// V2.0C uses bare two-digit codes "01" to "03". V2.01 appends "V01" to the same digits, so
        /// "01" and "01V01" are both sale but in different versions.
        /// </summary>
        public const string ExtratoEletronicoPagSeguroV200CVenda = "01";
        public const string DescricaoExtratoEletronicoPagoV200CVenda = "PagSeguro V2.0C - Venda";

        public const string ExtratoEletronicoPagSeguroV200CPagamento = "02";
        public const string DescricaoExtratoEletronicoPagoV200CPagamento = "PagSeguro V2.0C - Pagamento";

        public const string ExtratoEletronicoPagSeguroV200CAntecipacao = "03";
        public const string DescricaoExtratoEletronicoPagoV200CAntecipacao = "PagSeguro V2.0C - Antecipação";

        public const string ExtratoEletronicoPagSeguroV201Venda = "01V01";
        public const string DescricaoExtratoEletronicoPagoV201Venda = "PagSeguro V2.01 - Venda";

        public const string ExtratoEletronicoPagSeguroV201Pagamento = "02V01";
        public const string DescricaoExtratoEletronicoPagoV201Pagamento = "PagSeguro V2.01 - Pagamento";

        public const string ExtratoEletronicoPagSeguroV201Antecipacao = "03V01";
        public const string DescricaoExtratoEletronicoPagoV201Antecipacao = "PagSeguro V2.01 - Antecipação";

        /// <summary>
        /// V3.00 reverses the scheme: the prefix "30" stays fixed and the suffix "V01" or "V02"
        /// picks sale or payment.
        /// </summary>
        public const string ExtratoEletronicoPagSeguroV300Venda = "30V01";
        public const string DescricaoExtratoEletronicoPagoV300Venda = "PagSeguro V3.00 - Venda";

        public const string ExtratoEletronicoPagSeguroV300Pagamento = "30V02";
        public const string DescricaoExtratoEletronicoPagoV300Pagamento = "PagSeguro V3.00 - Pagamento";
    }
}
