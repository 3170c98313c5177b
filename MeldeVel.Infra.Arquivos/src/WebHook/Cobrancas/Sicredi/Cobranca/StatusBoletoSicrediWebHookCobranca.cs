namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    /// <summary>
    /// Same numbers as the BeldeLor statuses: 1, 2, 10.
    /// </summary>
    public enum StatusBoletoSicrediWebHookCobranca
    {
        BaixaPeloSicredi = 1,
        BaixaPorOutroBanco = 2,
        Cancelamento = 10,
    }
}
