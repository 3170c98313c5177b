namespace MeldeVel.Dominio.Sbo.Impostos
{
    /// <summary>
    /// Registered in the container for the withholding taxes of SAP; nothing calls a member yet.
    /// </summary>
    public interface ITodosOsSboImpostoRetidoNaFonte
    {
    }
}
