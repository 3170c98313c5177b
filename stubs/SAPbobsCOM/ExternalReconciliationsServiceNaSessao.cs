// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// external reconciliations service (statement lines against journal-entry lines): Reconcile keeps
// the reconciliation in the session under a new ReconciliationNo and CancelReconciliation drops it;
// a refusal sets the company's last error and throws, as the DI API's services do.
using System;

namespace SAPbobsCOM
{
    internal class ExternalReconciliationsServiceNaSessao : ExternalReconciliationsService
    {
        private readonly Company _company;

        internal ExternalReconciliationsServiceNaSessao(Company company)
        {
            _company = company;
        }

        public object GetDataInterface(ExternalReconciliationsServiceDataInterfaces dataInterface) =>
            dataInterface == ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliation
                ? new ExternalReconciliationNaSessao(_company)
                : (object)new ExternalReconciliationParamsNaSessao();

        public ExternalReconciliationParams Reconcile(ExternalReconciliation externalReconciliation)
        {
            var reconciliacao = (ExternalReconciliationNaSessao)externalReconciliation;
            if (reconciliacao.Add() != 0)
                throw new Exception(_company.GetLastErrorDescription());
            return new ExternalReconciliationParamsNaSessao { AccountCode = reconciliacao.AccountCode, ReconciliationNo = reconciliacao.ReconciliationNo };
        }

        public void CancelReconciliation(ExternalReconciliationParams reconciliationParams)
        {
            var reconciliacao = new ExternalReconciliationNaSessao(_company);
            if (!reconciliacao.GetByKey(reconciliationParams.ReconciliationNo) || reconciliacao.Remove() != 0)
                throw new Exception(_company.GetLastErrorDescription());
        }
    }
}
