/*
 * Declares cheque reads that include named user fields, for one cheque code or a list of codes;
 * the IEmpresaLocal argument is required here.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Cheques
{
    public interface ITodosOsSboCheque
    {
        SboCheque ObterComCampoDeUsuario(IEmpresaLocal empresaLocal, int codigoCheque, params string[] camposDeUsuario);
        /// <summary>
        /// The field names come last as a params array, so callers may list them inline or pass
        /// none.
        /// </summary>
        List<SboCheque> ObterComCampoDeUsuario(IEmpresaLocal empresaLocal, List<int> codigosCheque, params string[] camposDeUsuario);
    }
}
