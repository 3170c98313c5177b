// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a deposit
// (ODPS), kept in the session (ObjetoDoSap) under its AbsEntry; it needs its deposit account.
using System;

namespace SAPbobsCOM
{
    internal class DepositNaSessao : ObjetoDoSap, Deposit
    {
        internal DepositNaSessao(Company company) : base(company, ServiceTypes.DepositsService)
        {
        }

        protected override string Cabecalho => "Deposit";

        protected override string CampoObrigatorio => "DepositAccount";

        protected override string CampoDaChave => "AbsEntry";

        internal int AbsEntry => Ler<int>();

        public BoDepositTypeEnum DepositType { get => Ler<BoDepositTypeEnum>(); set => Gravar(value); }

        public BoDepositAccountTypeEnum DepositAccountType { get => Ler<BoDepositAccountTypeEnum>(); set => Gravar(value); }

        public string DepositAccount { get => Ler<string>(); set => Gravar(value); }

        public string JournalRemarks { get => Ler<string>(); set => Gravar(value); }

        public int BPLID { get => Ler<int>(); set => Gravar(value); }

        public string DistributionRule { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule2 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule3 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule4 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule5 { get => Ler<string>(); set => Gravar(value); }

        public DateTime DepositDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string VoucherAccount { get => Ler<string>(); set => Gravar(value); }

        public string CommissionAccount { get => Ler<string>(); set => Gravar(value); }

        public DateTime CommissionDate { get => Ler<DateTime>(); set => Gravar(value); }

        public double Commission { get => Ler<double>(); set => Gravar(value); }

        public CreditLines Credits => new CreditLinesNaSessao(Grupo("Credits", false));

        internal bool GetByKey(int absEntry) => Carregar(absEntry);
    }
}
