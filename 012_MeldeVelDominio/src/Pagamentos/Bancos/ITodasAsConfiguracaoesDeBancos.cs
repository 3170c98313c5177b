namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public interface ITodasAsConfiguracaoesDeBancos
    {
    }
}
