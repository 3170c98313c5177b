namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// Facts about the machine and process the add-on runs in.
    /// </summary>
    public interface IInformacoesAmbiente
    {
        string NomeMaquina { get; set; }
    }
}
