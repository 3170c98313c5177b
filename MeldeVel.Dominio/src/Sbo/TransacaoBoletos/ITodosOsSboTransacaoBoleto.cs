namespace MeldeVel.Dominio.Sbo.TransacaoBoletos
{
    /// <summary>
    /// The SAP bill-of-exchange transactions (OBOT).
    /// </summary>
    public interface ITodosOsSboTransacaoBoleto
    {
        /// <summary>
        /// The transaction of the given number (AbsEntry); null when there is none.
        /// </summary>
        SboTransacaoBoleto ObterPor(int transacaoId);
    }
}
