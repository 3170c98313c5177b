// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// deposits service: AddDeposit keeps the deposit in the session under a new AbsEntry (with a connected
// session, also in the company's tables: DepositNaSessao) and CancelDeposit marks it cancelled (with a
// connected session, takes it out of the card vouchers it credited: OCRH Deposited N, no DepNum or
// DeposDate); a refusal sets the company's last error and throws, as the DI API's services do.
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
            if (!_company.Connected)
            {
                var deposito = new DepositNaSessao(_company);
                if (!deposito.GetByKey(depositParams.AbsEntry) || deposito.Cancel() != 0)
                    throw new Exception(_company.GetLastErrorDescription());
                return;
            }

            if (BancoDaEmpresa.Consultar(_company, "SELECT 1 FROM \"ODPS\" WHERE \"DeposId\" = ?", depositParams.AbsEntry).Linhas.Count == 0)
            {
                _company.Fail(-1, $"{ServiceTypes.DepositsService} {depositParams.AbsEntry} não encontrado.");
                throw new Exception(_company.GetLastErrorDescription());
            }
            BancoDaEmpresa.Executar(_company, ("UPDATE \"OCRH\" SET \"Deposited\" = 'N', \"DepNum\" = NULL, \"DeposDate\" = NULL WHERE \"DepNum\" = ?",
                new object[] { depositParams.AbsEntry }));
            _company.Fail(0, "");
        }
    }
}
