namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    /// <summary>
    /// Status of a payment's journal entry (LancamentoPagamento.Status).
    /// </summary>
    public static class LancamentosDoPagamentoStatus
    {
        /// <summary>
        /// The entry that moves the paid amounts through the contract's transitory account.
        /// </summary>
        public const int GeradoTransitoria = 1;
    }
}
