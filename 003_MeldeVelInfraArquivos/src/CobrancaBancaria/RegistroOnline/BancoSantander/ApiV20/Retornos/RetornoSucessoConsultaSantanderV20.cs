namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos
{
    public class RetornoSucessoConsultaSantanderV20
    {
    }
}
