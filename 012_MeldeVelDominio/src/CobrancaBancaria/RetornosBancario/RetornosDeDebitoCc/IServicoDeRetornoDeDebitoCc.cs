namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    /// <summary>
    /// Returns of direct debits in current account. Registered for the programs; nothing calls it yet, so it has no members.
    /// </summary>
    public interface IServicoDeRetornoDeDebitoCc
    {
    }
}
