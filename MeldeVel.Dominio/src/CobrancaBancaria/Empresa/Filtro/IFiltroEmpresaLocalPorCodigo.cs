/*
 * Declares a local-company filter that carries a list of integer company codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorCodigo : IFiltroEmpresaLocal
    {
        List<int> Codigos { get; set; }
    }
}
