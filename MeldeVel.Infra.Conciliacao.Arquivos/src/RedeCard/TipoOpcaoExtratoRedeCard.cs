/*
 * Holds the three RedeCard statement file kinds as code and description constants, named in upper
 * case unlike the other statement classes.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard
{
    public static class TipoOpcaoExtratoRedeCard
    {
        /// <summary>
        /// This code pairs with the debit description below, though its own name leaves out debit.
        /// </summary>
        public const string EXTRATO_EEVD_VENDA                       = "EEVD";
        public const string DESCRICAO_EXTRATO_EEVD_VENDA_DEBITO      = "Extrato Eletrônico de Vendas Débito";

        public const string EXTRATO_EEVC_VENDA_CREDITO               = "EEVC";
        public const string DESCRICAO_EXTRATO_EEVC_VENDA_CREDITO     = "Extrato Eletrônico de Vendas Crédito";

        public const string EXTRATO_EEFI_PAGAMENTOS                  = "EEFI";
        public const string DESCRICAO_EXTRATO_EEFI_PAGAMENTOS        = "Extrato Eletrônico Financeiro";
    }
}
