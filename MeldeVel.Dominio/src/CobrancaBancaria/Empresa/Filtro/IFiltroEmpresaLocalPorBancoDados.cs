/*
 * Declares a local-company filter that carries one database name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorBancoDados : IFiltroEmpresaLocal
    {
        string BancoDeDados { get; set; }
    }
}
