namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10.Retornos
{
    public class RetornoErroBancoSantanderPixV10
    {
    }
}
