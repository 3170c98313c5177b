namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// Payment arrangements (Payment.WalletTypeId) that the reader counts as debit. The
    /// acquirer's numeric codes were not found in its public documentation: the members are the
    /// ones the reader names, numbered in order.
    /// </summary>
    public enum TipoArranjoPagamentoStoneEnum
    {
        VisaDebito,
        MastercardDebito,
        HiperDebito,
        EloDebito,
        Boleto
    }
}
