/*
 * Contract that reads journal entry lines: by transaction ids, or by GL account and posting dates,
 * optionally narrowed to document strings or to unreconciled lines.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.LancamentosContabil
{
    public interface ITodosOsLancamentoContabilLinhaDoSap
    {
        List<LancamentoContabilLinha> ObterPor(List<int> transacaoIds, EmpresaLocal empresaLocal = null);
        List<LancamentoContabilLinha> ObterPor(string contaContabil, List<DateTime> datasContabeis, bool somenteNaoReconciliadas);
        /// <summary>
        /// Same filter as the overload above, plus an array of document strings.
        /// </summary>
        List<LancamentoContabilLinha> ObterPor(string contaContabil, List<DateTime> datasContabeis, string[] documentos, bool somenteNaoReconciliadas);
        LancamentoContabilLinha ObterComCampoDeUsuario(EmpresaLocal empresaLocal, int transacaoId, int linhaId, string[] camposDeUsuario);
    }
}
