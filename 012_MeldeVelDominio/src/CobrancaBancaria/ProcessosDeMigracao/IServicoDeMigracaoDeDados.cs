namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// Migration of data from an earlier add-on. Registered for the programs; nothing calls it yet, so it has no members.
    /// </summary>
    public interface IServicoDeMigracaoDeDados
    {
    }
}
