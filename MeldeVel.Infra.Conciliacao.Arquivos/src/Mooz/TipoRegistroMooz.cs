namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz
{
    /// <summary>
    /// Record type codes of the Mooz files, as two-digit strings. Some records belong only to the
    /// sales or only to the payments statement, and others appear in both.
    /// </summary>
    public class TipoRegistroMooz
    {
        /// <summary>
        /// Registro de header
        /// </summary>
        public const string REGISTRO_02_HEADER = "02";

        /// <summary>
        /// Registro de trailler
        /// </summary>
        public const string REGISTRO_98_TRAILLER = "98";

        /// <summary>
        /// Resumo de Pagamentos (tipo extrato “Pagamentos”)
        /// </summary>
        public const string REGISTRO_04_PAGAMENTO = "04";

        /// <summary>
        /// Resumo de Pagamentos (tipo extrato “Pagamentos”)
        /// </summary>
        public const string REGISTRO_05_RESUMO_PAGAMENTO = "05";

        /// <summary>
        /// Transações de Pagamentos (apenas para tipo extrato “Pagamentos”)
        /// </summary>
        public const string REGISTRO_10_TRANSACAO_PAGAMENTO = "10";

        /// <summary>
        /// Ajustes de planos de recebíveis (tanto para “Pagamentos” quanto para “Vendas”)
        /// </summary>
        public const string REGISTRO_30_EFEITO_CONTRATO = "30";

        /// <summary>
        /// Transações de Venda (apenas para tipo extrato “Vendas”)
        /// </summary>
        public const string REGISTRO_11_TRANSACAO_VENDA = "11";

        /// <summary>
        /// Parcelas futuras processadas nas transações (tanto para "Pagamentos" quanto para "Vendas")
        /// </summary>
        public const string REGISTRO_20_PARCELA_FUTURA = "20";

        /// <summary>
        /// Resumo de Vendas (apenas para tipo extrato “Vendas”)
        /// </summary>
        public const string REGISTRO_06_RESUMO_VENDA = "06";
    }
}
