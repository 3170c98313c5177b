namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a tax or utility payment by bar code.
    /// </summary>
    public class RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 : RetornoSucessoPagSantanderV10
    {
    }
}
