namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    /// <summary>
    /// Which kind of payment a line of a payment order holds (PagamentoDaOrdemDePagamento).
    /// </summary>
    public enum StatusDaPrevisaoDeDocumentoEnum
    {
        Boleto = 1,
        TransReceb = 2,
        TransCliente = 3
    }
}
