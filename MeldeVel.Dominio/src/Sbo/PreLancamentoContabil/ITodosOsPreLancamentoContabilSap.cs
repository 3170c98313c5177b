/*
 * Contract for SAP pre-entries. It reads them by batch number or by two references, reads lines by
 * account, references and status, and includes a new one, returning an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.PreLancamentoContabil
{
    public interface ITodosOsPreLancamentoContabilSap
    {
        PreLancamentoContabil ObterPor(int numeroDoLote);
        List<PreLancamentoContabil> ObterPor(string referencia1, string referencia3);
        List<PreLancamentoContabilLinha> ObterPor(string contaContabil, string referencia1, string referencia3, string status);
        int Incluir(PreLancamentoContabil preLancamentoContabil);
    }
}
