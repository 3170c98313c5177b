namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a Pix transfer.
    /// </summary>
    public class RetornoSucessoPagSantanderTranferenciaPixV10 : RetornoSucessoPagSantanderV10
    {
    }
}
