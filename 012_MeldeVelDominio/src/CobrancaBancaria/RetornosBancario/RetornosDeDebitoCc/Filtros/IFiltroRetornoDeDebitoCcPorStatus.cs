namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// Filter of the account-debit retornos by status, registered for the programs; nothing calls
    /// it yet, so it has no members.
    /// </summary>
    public interface IFiltroRetornoDeDebitoCcPorStatus
    {
    }
}
