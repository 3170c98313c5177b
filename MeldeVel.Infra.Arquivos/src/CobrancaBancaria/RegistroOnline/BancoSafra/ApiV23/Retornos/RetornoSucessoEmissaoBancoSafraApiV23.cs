using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos
{
    /// <summary>
    /// Issue reply of API v2.3: the same reply as RetornoSucessoEmissaoBancoSafraApiV30 of v3.0.
    /// </summary>
    public class RetornoSucessoEmissaoBancoSafraApiV23 : RetornoSucessoEmissaoBancoSafraApiV30
    {
    }
}
