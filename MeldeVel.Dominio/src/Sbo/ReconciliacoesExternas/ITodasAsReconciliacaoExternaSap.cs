/*
 * Contract for SAP external reconciliations: read by codes and GL accounts, include (returns an
 * int), delete.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    public interface ITodasAsReconciliacaoExternaSap
    {
        List<ReconciliacaoExternaSap> ObterPor(List<int> codigosDasReconciliacoes, List<string> contasContabeis);
        int Incluir(ReconciliacaoExternaSap reconciliacaoExternaSap);
        void Apagar(ReconciliacaoExternaSap reconciliacaoExternaSap);
    }
}
