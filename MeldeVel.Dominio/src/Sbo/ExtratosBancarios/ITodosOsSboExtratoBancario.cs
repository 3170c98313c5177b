/*
 * Contract for SAP bank statements: read by statement codes plus GL accounts, or by sequence plus
 * account; include (returns an int); delete.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ExtratosBancarios
{
    public interface ITodosOsSboExtratoBancario
    {
        List<ExtratoBancario> ObterPor(List<int> codigosDosExtratos, List<string> contasContabeis);
        ExtratoBancario ObterPor(int sequencia, string contaContabil);
        int Incluir(ExtratoBancario extratoBancario);
        void Apagar(ExtratoBancario extratoBancario);
    }
}
