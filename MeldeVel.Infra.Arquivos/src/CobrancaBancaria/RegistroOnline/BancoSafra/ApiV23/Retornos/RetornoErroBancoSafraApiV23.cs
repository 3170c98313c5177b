using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos
{
    /// <summary>
    /// Error reply of API v2.3: the same reply as RetornoErroBancoSafraApiV30 of v3.0.
    /// </summary>
    public class RetornoErroBancoSafraApiV23 : RetornoErroBancoSafraApiV30
    {
    }
}
