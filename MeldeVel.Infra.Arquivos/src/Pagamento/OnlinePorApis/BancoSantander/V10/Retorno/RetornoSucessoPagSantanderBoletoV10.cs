namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a bank slip (boleto) payment.
    /// </summary>
    public class RetornoSucessoPagSantanderBoletoV10 : RetornoSucessoPagSantanderV10
    {
    }
}
