/*
 * Declares a local-company filter that carries a list of integer branch codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocalPorCodigoDaFilial : IFiltroEmpresaLocal
    {
        List<int> CodigosDeFilial { get; set; }
    }
}
