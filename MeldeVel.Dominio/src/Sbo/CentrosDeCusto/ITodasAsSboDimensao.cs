/*
 * Declares reads of SboDimensao, one by int code or all, each with an optional IEmpresaLocal
 * defaulting to null.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    public interface ITodasAsSboDimensao
    {
        SboDimensao ObterPor(int codigo, IEmpresaLocal empresaLocal = null);
        List<SboDimensao> ObterTodosPor(IEmpresaLocal empresaLocal = null);
    }
}
