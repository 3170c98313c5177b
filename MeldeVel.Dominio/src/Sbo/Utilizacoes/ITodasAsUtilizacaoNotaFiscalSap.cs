using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Utilizacoes
{
    /// <summary>
    /// The invoice usages of SAP (OUSG).
    /// </summary>
    public interface ITodasAsUtilizacaoNotaFiscalSap
    {
        /// <summary>
        /// Every usage, in the database of the local company when it has one, else in the logged-in
        /// company's.
        /// </summary>
        List<UtilizacaoNotaFiscalSap> ObterTodas(IEmpresaLocal empresaLocal = null);
    }
}
