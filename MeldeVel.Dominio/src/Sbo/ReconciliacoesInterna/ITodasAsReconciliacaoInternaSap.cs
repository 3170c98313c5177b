/*
 * Contract that includes one SAP internal reconciliation and returns an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public interface ITodasAsReconciliacaoInternaSap
    {
        int Incluir(ReconciliacaoInternaSap reconciliacaoInternaSap);
    }
}
