namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Cobranca
{
    /// <summary>
    /// BeldeLor webhook slip statuses; cancellation is 10.
    /// </summary>
    public enum StatusBoletoBbWebHookConranca
    {
        BaixaPeloBB = 1,
        BaixaPorOutroBanco = 2,
        Cancelamento = 10,
    }
}
