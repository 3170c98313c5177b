namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// The acquirer's installment type of a transaction (InstallmentType): 1 is a sale with no
    /// installments; 2 (store) and 3 (issuer) are installment plans.
    /// </summary>
    public enum TipoDePlanoStoneEnum
    {
        AvistaLoja = 1
    }
}
