namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// A company configured in the add-on, seen by its identity only.
    /// </summary>
    public interface IEmpresaLocal : IEmpresa
    {
    }
}
