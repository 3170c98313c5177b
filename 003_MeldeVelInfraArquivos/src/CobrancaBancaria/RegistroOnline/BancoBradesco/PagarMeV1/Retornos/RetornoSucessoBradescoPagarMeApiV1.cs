namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1.Retornos
{
    public class RetornoSucessoBradescoPagarMeApiV1
    {
    }
}
