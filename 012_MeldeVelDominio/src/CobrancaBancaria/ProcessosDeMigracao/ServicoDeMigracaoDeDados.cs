namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    public class ServicoDeMigracaoDeDados : IServicoDeMigracaoDeDados
    {
    }
}
