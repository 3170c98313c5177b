namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The slips of the earlier add-on (B1Bank) that can be migrated.
    /// </summary>
    public interface ITodosOsBoletoB1Bank
    {
        BoletoB1Bank ObterPor(int codigo);
    }
}
