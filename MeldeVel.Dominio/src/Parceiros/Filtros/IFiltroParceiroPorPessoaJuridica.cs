namespace MeldeVel.Dominio.Parceiros.Filtros
{
    /// <summary>
    /// Keeps only partners that are companies.
    /// </summary>
    public interface IFiltroParceiroPorPessoaJuridica : IFiltroParceiro
    {
    }
}
