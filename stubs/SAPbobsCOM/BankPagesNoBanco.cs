// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a line of
// an account's bank statement, a row of OBNK in the company's database (BancoDaEmpresa), as SAP writes
// it: Add gives the line the account's next Sequence and the next VisOrder of its statement, with the
// account's name (OACT) and no reconciliation (BankMatch 0); it needs its account. GetByKey reads the row
// of the account and sequence and Remove deletes the row read. The Service Layer stand-in's posted
// BankPages are written here too. A refusal returns a non-zero code and sets the company's last error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class BankPagesNoBanco : ObjetoDoSap, BankPages
    {
        /// <summary>
        /// The OBNK column of each property that Add writes and GetByKey reads.
        /// </summary>
        private static readonly Dictionary<string, string> Colunas = new Dictionary<string, string>
        {
            ["AccountCode"] = "AcctCode", ["Reference"] = "Ref", ["Memo"] = "Memo", ["ExternalCode"] = "ExternCode",
            ["DueDate"] = "DueDate", ["StatementNumber"] = "StatemNo", ["InvoiceNumberEx"] = "DocNum",
            ["DebitAmount"] = "DebAmount", ["CreditAmount"] = "CredAmnt", ["Sequence"] = "Sequence", ["BankMatch"] = "BankMatch",
        };

        private bool _carregado;

        internal BankPagesNoBanco(Company company) : base(company, BoObjectTypes.oBankPages)
        {
        }

        protected override string Cabecalho => "BankPages";

        protected override string CampoObrigatorio => "AccountCode";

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

        public new int Add()
        {
            if (string.IsNullOrWhiteSpace(AccountCode))
                return SemCampoObrigatorio();
            var proximos = BancoDaEmpresa.Consultar(Company, "SELECT (SELECT \"AcctName\" FROM \"OACT\" WHERE \"AcctCode\" = ?), IFNULL(MAX(\"Sequence\"), 0) + 1, " +
                "IFNULL(MAX(CASE WHEN \"StatemNo\" = ? THEN \"VisOrder\" END), 0) + 1 FROM \"OBNK\" WHERE \"AcctCode\" = ?", AccountCode, StatementNumber, AccountCode).Linhas[0];
            Gravar(Convert.ToInt32(proximos[1]), nameof(Sequence));
            Gravar(0, nameof(BankMatch));
            var valores = Colunas.Keys.Select(propriedade => Valores.Cabecalho.TryGetValue(propriedade, out var valor) ? valor : null)
                .Concat(new[] { proximos[0], proximos[2] }).ToArray();
            BancoDaEmpresa.Executar(Company, ("INSERT INTO \"OBNK\" (" + string.Join(", ", Colunas.Values.Select(coluna => $"\"{coluna}\"")) +
                ", \"AcctName\", \"VisOrder\") VALUES (" + string.Join(", ", valores.Select(_ => "?")) + ")", valores));
            _carregado = true;
            Company.ChaveAdicionada(Texto(Sequence));
            return Company.Fail(0, "");
        }

        public bool GetByKey(string accountCode, int sequence)
        {
            var linhas = BancoDaEmpresa.Consultar(Company, "SELECT " + string.Join(", ", Colunas.Values.Select(coluna => $"\"{coluna}\"")) +
                " FROM \"OBNK\" WHERE \"AcctCode\" = ? AND \"Sequence\" = ?", accountCode, sequence).Linhas;
            _carregado = linhas.Count > 0;
            if (!_carregado)
                return NaoEncontrado($"{accountCode} {sequence}");
            Valores.Cabecalho.Clear();
            foreach (var (propriedade, i) in Colunas.Keys.Select((propriedade, i) => (propriedade, i)))
                Valores.Cabecalho[propriedade] = linhas[0][i];
            Company.Fail(0, "");
            return true;
        }

        public new int Remove()
        {
            if (!_carregado)
                return NaoCarregado();
            BancoDaEmpresa.Executar(Company, ("DELETE FROM \"OBNK\" WHERE \"AcctCode\" = ? AND \"Sequence\" = ?", new object[] { AccountCode, Sequence }));
            _carregado = false;
            return Company.Fail(0, "");
        }
    }
}
