namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos
{
    public class RetornoErroBancoSafraApiV23
    {
    }
}
