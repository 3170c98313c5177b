using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// A payment made to the merchant: its id, the payment arrangement (WalletTypeId) and the amounts.
    /// </summary>
    [Serializable]
    public class Payment
    {
        public string Id;
        public string WalletTypeId;
        public string TotalAmount;
        public string TotalFinancialAccountsAmount;
        public string LastNegativeBalance;
    }
}
