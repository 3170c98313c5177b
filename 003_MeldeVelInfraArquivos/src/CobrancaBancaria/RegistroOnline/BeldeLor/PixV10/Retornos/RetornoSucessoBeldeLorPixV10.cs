namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10.Retornos
{
    public class RetornoSucessoBeldeLorPixV10
    {
    }
}
