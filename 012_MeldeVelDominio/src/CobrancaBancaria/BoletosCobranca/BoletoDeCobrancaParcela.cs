namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public class BoletoDeCobrancaParcela
    {
    }
}
