/*
 * Storage contract for cheque-custody parameters; ObterPor returns one record per contract id, and
 * RemoverPor removes by contract id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioParametroCustodiaDeCheque
    {
        List<ContratoBancarioParametroCustodiaDeCheque> ObterTodos();
        ContratoBancarioParametroCustodiaDeCheque ObterPor(int contratoId);
        void Incluir(ContratoBancarioParametroCustodiaDeCheque contratoBancarioCustodiaDeCheque);

        void Atualizar(ContratoBancarioParametroCustodiaDeCheque contratoBancarioCustodiaDeCheque);
        void RemoverPor(int contratoId);
    }
}
