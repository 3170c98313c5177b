namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    /// <summary>
    /// One product of a sale as the API lists it; the reconciliation reads none of its fields.
    /// </summary>
    public class TransactionProduct
    {
    }
}
