namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    /// <summary>
    /// Reply (HTTP 202) accepting a write-off or change instruction.
    /// </summary>
    public class RetornoSucessoAlteracaoSicrediApiV10
    {
    }
}
