namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public class ServicoDeConfiguracaoDosBancos
    {
    }
}
