/*
 * Declares a local-company filter on the automatic-printing flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorImpressaoAutomatica : IFiltroEmpresaLocal
    {
        bool ImpressaoAutomatica { get; set; }
    }
}
