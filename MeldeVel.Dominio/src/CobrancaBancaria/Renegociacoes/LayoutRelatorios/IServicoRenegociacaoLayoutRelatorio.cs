namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios
{
    /// <summary>
    /// Report layouts of renegotiations. Registered for the programs; nothing calls it yet, so it has no members.
    /// </summary>
    public interface IServicoRenegociacaoLayoutRelatorio
    {
    }
}
