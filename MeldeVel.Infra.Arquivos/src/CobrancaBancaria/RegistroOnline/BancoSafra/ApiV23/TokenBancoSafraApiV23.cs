using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23
{
    /// <summary>
    /// Token reply of API v2.3: the same reply as TokenBancoSafraApiV30 of v3.0.
    /// </summary>
    public class TokenBancoSafraApiV23 : TokenBancoSafraApiV30
    {
    }
}
