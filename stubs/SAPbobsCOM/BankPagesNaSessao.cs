// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a line of
// an account's bank statement (OBNK), kept in the session (ObjetoDoSap) under the Sequence that Add
// gives; it needs its account. GetByKey finds it by account and sequence.
using System;

namespace SAPbobsCOM
{
    internal class BankPagesNaSessao : ObjetoDoSap, BankPages
    {
        internal BankPagesNaSessao(Company company) : base(company, BoObjectTypes.oBankPages)
        {
        }

        protected override string Cabecalho => "BankPages";

        protected override string CampoObrigatorio => "AccountCode";

        protected override string CampoDaChave => "Sequence";

        public int BankMatch => Ler<int>();

        public string AccountCode { get => Ler<string>(); set => Gravar(value); }

        public int Sequence => Ler<int>();

        public string Reference { get => Ler<string>(); set => Gravar(value); }

        public string Memo { get => Ler<string>(); set => Gravar(value); }

        public string ExternalCode { get => Ler<string>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public int StatementNumber { get => Ler<int>(); set => Gravar(value); }

        public string InvoiceNumberEx { get => Ler<string>(); set => Gravar(value); }

        public double DebitAmount { get => Ler<double>(); set => Gravar(value); }

        public double CreditAmount { get => Ler<double>(); set => Gravar(value); }

        public bool GetByKey(string accountCode, int sequence) =>
            Carregar(sequence) && string.Equals(AccountCode, accountCode, StringComparison.OrdinalIgnoreCase);
    }
}
