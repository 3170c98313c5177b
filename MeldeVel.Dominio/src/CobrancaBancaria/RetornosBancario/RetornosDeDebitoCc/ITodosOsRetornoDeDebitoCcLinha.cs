/*
 * Stores the lines of account-debit returns, always handled as lists. Reads and whole removals go
 * by return ids, and the service inserts all lines of one file in a single call.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    public interface ITodosOsRetornoDeDebitoCcLinha
    {
        List<RetornoDeDebitoCcLinha> ObterTodosPor(List<int> retornosIds);

        void Incluir(List<RetornoDeDebitoCcLinha> linhas);

        void Atualizar(List<RetornoDeDebitoCcLinha> linhas);

        void Remover(List<RetornoDeDebitoCcLinha> linhas);

        void RemoverTodosPor(List<int> retornosIds);
    }
}
