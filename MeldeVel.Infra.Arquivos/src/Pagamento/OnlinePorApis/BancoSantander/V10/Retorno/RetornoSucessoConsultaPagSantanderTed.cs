namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for the query of a TED transfer.
    /// </summary>
    public class RetornoSucessoConsultaPagSantanderTed : RetornoSucessoPagSantanderV10
    {
    }
}
