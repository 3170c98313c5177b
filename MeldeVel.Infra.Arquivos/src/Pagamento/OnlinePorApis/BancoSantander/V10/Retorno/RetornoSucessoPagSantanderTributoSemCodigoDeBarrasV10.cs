namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API for a tax payment by fields, without bar code.
    /// </summary>
    public class RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 : RetornoSucessoPagSantanderV10
    {
    }
}
