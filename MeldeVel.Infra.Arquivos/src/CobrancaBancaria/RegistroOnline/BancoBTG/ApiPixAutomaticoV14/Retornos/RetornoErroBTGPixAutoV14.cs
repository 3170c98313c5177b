/*
 * Carries the fields of an error reply from the BTG API, plus a boolean ErroToken flag.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14.Retornos;

public class RetornoErroBTGPixAutoV14
{
    public string brn { get; set; }
    public string name { get; set; }
    public string message { get; set; }
    public string code { get; set; }
    public bool ErroToken { get; set; }
}
