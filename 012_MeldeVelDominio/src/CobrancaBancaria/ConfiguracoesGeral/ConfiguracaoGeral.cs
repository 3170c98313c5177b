namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public class ConfiguracaoGeral
    {
    }
}
