/*
 * Persistence for accounting entries of a return: read by return id, batch insert, and removal
 * either by entries or by return id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public interface ITodasAsCustodiaDeChequeRetornoLancamento
    {
        List<CustodiaDeChequeRetornoLancamento> ObterPor(int retornoId);
        void Incluir(List<CustodiaDeChequeRetornoLancamento> retornoLancamentos);
        void Remover(List<CustodiaDeChequeRetornoLancamento> retornoLancamentos);
        void Remover(int retornoId);
    }
}
