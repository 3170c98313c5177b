namespace MeldeVel.Dominio.Sbo.TransacaoBoletos
{
    /// <summary>
    /// The lines of the SAP bill-of-exchange transactions (BOT1).
    /// </summary>
    public interface ITodosOsSboTransacaoBoletoLinha
    {
        /// <summary>
        /// The line of the given bill-of-exchange number (BOENumber); null when there is none.
        /// </summary>
        SboTransacaoBoletoLinha ObterPor(int numeroBoleto);
    }
}
