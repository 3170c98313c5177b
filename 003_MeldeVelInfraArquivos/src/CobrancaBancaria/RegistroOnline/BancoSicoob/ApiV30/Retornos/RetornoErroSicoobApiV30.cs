namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    public class RetornoErroSicoobApiV30
    {
    }
}
