/*
 * Declares reads of SboCentroDeCusto: one by string code, all, or all in one dimension id. Each
 * takes an optional IEmpresaLocal defaulting to null.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    public interface ITodosOsSboCentroDeCusto
    {
        SboCentroDeCusto ObterPor(string codigo, IEmpresaLocal empresaLocal = null);
        List<SboCentroDeCusto> ObterTodos(IEmpresaLocal empresaLocal = null);
        List<SboCentroDeCusto> ObterTodosPor(int dimensaoId, IEmpresaLocal empresaLocal = null);
    }
}
