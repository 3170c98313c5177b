namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// The company and branch of the current session.
    /// </summary>
    public interface IEmpresaLocalLogada : IEmpresaLocal
    {
    }
}
