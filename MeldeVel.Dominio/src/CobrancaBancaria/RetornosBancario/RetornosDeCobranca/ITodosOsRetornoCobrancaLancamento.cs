/*
 * Repository contract for a return's journal entries. They are read by return code and inserted or
 * removed as lists, with no update; the int overload clears them all.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public interface ITodosOsRetornoCobrancaLancamento
    {
        List<RetornoCobrancaLancamento> ObterPor(int retornoId);
        void Incluir(List<RetornoCobrancaLancamento> lancamentos);
        void Remover(List<RetornoCobrancaLancamento> lancamentos);
        /// <summary>
        /// Removes every entry of the return.
        /// </summary>
        void Remover(int retornoId);
    }
}
