// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// internal reconciliations service: GetOpenTransactions reads the open journal-entry lines (JDT1
// lines with a balance due) of the account or of the partners from the company's database; Add
// keeps the reconciliation of the selected rows in the session under a new ReconNum and Cancel drops
// it. A refusal sets the company's last error and throws, as the DI API's services do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class InternalReconciliationsServiceNaSessao : InternalReconciliationsService
    {
        private readonly Company _company;

        internal InternalReconciliationsServiceNaSessao(Company company)
        {
            _company = company;
        }

        public object GetDataInterface(InternalReconciliationsServiceDataInterfaces dataInterface) =>
            dataInterface == InternalReconciliationsServiceDataInterfaces.irsInternalReconciliationOpenTransParams
                ? new InternalReconciliationOpenTransParamsNaSessao()
                : (object)new InternalReconciliationParamsNaSessao();

        public InternalReconciliationOpenTrans GetOpenTransactions(InternalReconciliationOpenTransParams openTransParams)
        {
            var parametros = (InternalReconciliationOpenTransParamsNaSessao)openTransParams;
            var codigos = parametros.CardOrAccount == CardOrAccountEnum.coaCard ? parametros.Parceiros : new List<string> { parametros.AccountNo };
            var abertas = new InternalReconciliationOpenTransNaSessao(_company);
            if (codigos.Count == 0)
                return abertas;

            var linhas = BancoDaEmpresa.Consultar(_company,
                "SELECT \"TransId\", \"Line_ID\" FROM \"JDT1\" WHERE \"ShortName\" IN (" + string.Join(", ", codigos.Select(_ => "?")) +
                ") AND (IFNULL(\"BalDueDeb\", 0) <> 0 OR IFNULL(\"BalDueCred\", 0) <> 0) ORDER BY \"TransId\", \"Line_ID\"", codigos.Cast<object>().ToArray()).Linhas;
            foreach (var linha in linhas)
            {
                var aberta = (InternalReconciliationOpenTransRowNaSessao)abertas.InternalReconciliationOpenTransRows.Item(abertas.Nova());
                aberta.TransId = Convert.ToInt32(linha[0]);
                aberta.TransRowId = Convert.ToInt32(linha[1]);
                aberta.Selected = BoYesNoEnum.tNO;
            }
            return abertas;
        }

        public InternalReconciliationParams Add(InternalReconciliationOpenTrans openTrans)
        {
            var reconciliacao = (InternalReconciliationOpenTransNaSessao)openTrans;
            if (reconciliacao.Add() != 0)
                throw new Exception(_company.GetLastErrorDescription());
            return new InternalReconciliationParamsNaSessao { ReconNum = reconciliacao.ReconNum };
        }

        public void Cancel(InternalReconciliationParams reconParams)
        {
            var reconciliacao = new InternalReconciliationOpenTransNaSessao(_company);
            if (!reconciliacao.GetByKey(reconParams.ReconNum) || reconciliacao.Remove() != 0)
                throw new Exception(_company.GetLastErrorDescription());
        }
    }
}
