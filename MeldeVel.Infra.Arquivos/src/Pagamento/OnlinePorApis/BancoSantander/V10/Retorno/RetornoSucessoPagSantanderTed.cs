namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a TED transfer.
    /// </summary>
    public class RetornoSucessoPagSantanderTed : RetornoSucessoPagSantanderV10
    {
    }
}
