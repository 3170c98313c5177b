/*
 * Read-only contract for correspondent banks, listing all of them or those matching a bank string.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsCorrespondenteBancario
    {
        List<CorrespondenteBancario> ObterTodos();
        List<CorrespondenteBancario> ObterPor(string banco);
    }
}
