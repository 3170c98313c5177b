namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    /// <summary>
    /// Reply accepting a write-off or due-date change; its body may be empty.
    /// </summary>
    public class RetornoSucessoBaixaAlteracaoSicoobApiV30
    {
    }
}
