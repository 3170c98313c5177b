namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The slips of the earlier add-on (B1Bank) that can be migrated; nothing calls a member yet.
    /// </summary>
    public interface ITodosOsBoletoB1Bank
    {
    }
}
