namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30
{
    /// <summary>
    /// Status of a scheduled instalment, as the id of the instalment's status object.
    /// </summary>
    public enum StatusParcelaYapayEnum
    {
        ACreditar = 1,
        Processado = 2,
        Antecipado = 3,
        Cancelado = 4,
        Estorno = 5,
        EmAnalise = 6,
        NaoAlterar = 7
    }
}
