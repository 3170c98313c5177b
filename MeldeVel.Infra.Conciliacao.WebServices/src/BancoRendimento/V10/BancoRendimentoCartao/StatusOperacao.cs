namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao
{
    /// <summary>
    /// Status of an operation, as the service names it in its answer.
    /// </summary>
    public enum StatusOperacao
    {
        Cancelado,
        Pago
    }
}
