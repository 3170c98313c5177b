namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10.Retornos
{
    public class RetornoSucessoBancoSantanderPixV10
    {
    }
}
