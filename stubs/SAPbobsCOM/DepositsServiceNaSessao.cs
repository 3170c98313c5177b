// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// deposits service: AddDeposit keeps the deposit in the session under a new AbsEntry and
// CancelDeposit marks it cancelled; a refusal sets the company's last error and throws, as the
// DI API's services do.
using System;

namespace SAPbobsCOM
{
    internal class DepositsServiceNaSessao : IDepositsService
    {
        private readonly Company _company;

        internal DepositsServiceNaSessao(Company company)
        {
            _company = company;
        }

        public object GetDataInterface(DepositsServiceDataInterfaces dataInterface) =>
            dataInterface == DepositsServiceDataInterfaces.dsDeposit ? new DepositNaSessao(_company) : (object)new DepositParamsNaSessao();

        public DepositParams AddDeposit(Deposit deposit)
        {
            var deposito = (DepositNaSessao)deposit;
            if (deposito.Add() != 0)
                throw new Exception(_company.GetLastErrorDescription());
            return new DepositParamsNaSessao { AbsEntry = deposito.AbsEntry };
        }

        public void CancelDeposit(DepositParams depositParams)
        {
            var deposito = new DepositNaSessao(_company);
            if (!deposito.GetByKey(depositParams.AbsEntry) || deposito.Cancel() != 0)
                throw new Exception(_company.GetLastErrorDescription());
        }
    }
}
