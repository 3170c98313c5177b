/*
 * Persistence for return occurrences: read by return id, batch insert, update and remove, and
 * removal by a list of return ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public interface ITodasAsCustodiaDeChequeRetornoOcorrencia
    {
        List<CustodiaDeChequeRetornoOcorrencia> ObterPor(int retornoId);
        void Incluir(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias);
        void Atualizar(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias);
        void Remover(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias);
        void Remover(List<int> retornosIds);
    }
}
