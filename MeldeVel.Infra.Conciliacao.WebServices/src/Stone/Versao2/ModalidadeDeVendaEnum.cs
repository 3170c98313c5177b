namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// The acquirer's account type of a transaction (AccountType).
    /// </summary>
    public enum ModalidadeDeVendaEnum
    {
        Debito = 1,
        Credito = 2
    }
}
