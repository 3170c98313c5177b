/*
 * Declares the external accreditation store. The single-record lookups return a nullable type, so
 * callers must be ready for null. ObterPorParceiroItemExterno narrows the search by partner code,
 * external item and company id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CredenciamentosExterno
{
    public interface ITodosOsCredenciamentoExterno
    {
        void Incluir(List<CredenciamentoExterno> credenciamentoExterno);

        List<CredenciamentoExterno> ObterTodos();

        List<CredenciamentoExterno> ObterTodosPor(int[] id);

        CredenciamentoExterno? ObterPorId(int id);

        CredenciamentoExterno? ObterPorIdExterno(string idExterno);

        CredenciamentoExterno? ObterPorParceiroItemExterno(string codigoParceiro, string itemExterno, int empresaId);
    }
}
