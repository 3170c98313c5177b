/*
 * Declares a local-company filter on the EnviarBoletoDanfeXml flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorEnviarEmail : IFiltroEmpresaLocal
    {
        bool EnviarBoletoDanfeXml { get; set; }
    }
}
