namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface IEmpresaLocal
    {
    }
}
