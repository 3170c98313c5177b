namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    /// <summary>
    /// Where a document waiting for approval comes from; Todos takes every origin.
    /// </summary>
    public enum EnumOrigemAprovacaoPagamento
    {
        Todos = 0,
        PrevisaoPagamento = 1,
        TransferenciaEntreContas = 2,
        TransferenciaParaCliente = 3
    }
}
