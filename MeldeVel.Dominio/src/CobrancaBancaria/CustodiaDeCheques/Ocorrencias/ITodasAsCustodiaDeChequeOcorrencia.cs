/*
 * Persistence contract for cheque-custody occurrences: it reads every occurrence of one cheque id,
 * and inserts or updates them in batches.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias
{
    public interface ITodasAsCustodiaDeChequeOcorrencia 
    {
        List<CustodiaDeChequeOcorrencia> ObterPor(int custodiaDeChequeId);
        void Incluir(List<CustodiaDeChequeOcorrencia> custodiaDeChequeOcorrencia);
        void Atualizar(List<CustodiaDeChequeOcorrencia> custodiaDeChequeOcorrencia);
    }
}
