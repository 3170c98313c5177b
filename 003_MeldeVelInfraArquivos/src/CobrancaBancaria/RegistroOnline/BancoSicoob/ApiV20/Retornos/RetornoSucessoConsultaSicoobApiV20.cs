namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV20.Retornos
{
    public class RetornoSucessoConsultaSicoobApiV20
    {
    }
}
