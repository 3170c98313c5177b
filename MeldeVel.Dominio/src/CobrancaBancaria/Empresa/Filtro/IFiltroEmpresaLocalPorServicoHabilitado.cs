/*
 * Declares a local-company filter on the service-enabled flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorServicoHabilitado : IFiltroEmpresaLocal
    {
        bool ServicoHabilitado { get; set; }
    }
}
