namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    public class RetornoSucessoBoletosV20
    {
    }
}
