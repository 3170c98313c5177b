namespace MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente
{
    /// <summary>
    /// Whether the add-on runs in the cloud environment, where its tables carry another prefix.
    /// </summary>
    public interface ITipoDeAmbiente
    {
        bool AmbienteCloud { get; }
    }
}
