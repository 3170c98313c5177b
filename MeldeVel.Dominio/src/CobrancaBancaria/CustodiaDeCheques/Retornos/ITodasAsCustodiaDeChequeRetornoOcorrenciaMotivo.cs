/*
 * Persistence for occurrence reasons: read for several occurrence ids at once, batch insert and
 * remove, and removal by occurrence ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public interface ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo
    {
        List<CustodiaDeChequeRetornoOcorrenciaMotivo> ObterPor(List<int> ocorrenciaIds);
        void Incluir(List<CustodiaDeChequeRetornoOcorrenciaMotivo> motivos);
        void Remover(List<CustodiaDeChequeRetornoOcorrenciaMotivo> motivos);
        void Remover(List<int> ocorrenciaIds);
    }
}
