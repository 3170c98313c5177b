/*
 * Three lookups of pre-entry lines: one line by batch number and line id, every line of a batch,
 * or the lines that match an account, two references and a status.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.PreLancamentoContabil
{
    /// <summary>
    /// Reads the lines of pending journal entries.
    /// </summary>
    public interface ITodosOsPreLancamentoContabilLinhaSap
    {
        PreLancamentoContabilLinha ObterPor(int numeroLote, int linhaId);
        List<PreLancamentoContabilLinha> ObterPor(int numeroLote);
        List<PreLancamentoContabilLinha> ObterPor(string contaContabil, string referencia1, string referencia3, string status);
    }
}
