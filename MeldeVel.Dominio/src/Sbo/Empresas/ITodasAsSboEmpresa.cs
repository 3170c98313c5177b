namespace MeldeVel.Dominio.Sbo.Empresas
{
    /// <summary>
    /// The SAP companies of the common database; callers reach them through the selection list.
    /// </summary>
    public interface ITodasAsSboEmpresa
    {
    }
}
