namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a Pix QR code payment.
    /// </summary>
    public class RetornoSucessoPagSantanderQrCodePixV10 : RetornoSucessoPagSantanderV10
    {
    }
}
