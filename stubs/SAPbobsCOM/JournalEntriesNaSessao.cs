// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a journal
// entry (OJDT / JDT1), kept in the session (ObjetoDoSap) under its JdtNum; it needs a line with an
// account.
using System;

namespace SAPbobsCOM
{
    internal class JournalEntriesNaSessao : ObjetoDoSap, JournalEntries
    {
        private JournalEntries_Lines _linhas;

        internal JournalEntriesNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "JournalEntries";

        protected override string CampoObrigatorio => "JournalEntries_Lines.AccountCode";

        protected override string CampoDaChave => "JdtNum";

        public string Reference { get => Ler<string>(); set => Gravar(value); }

        public string Reference3 { get => Ler<string>(); set => Gravar(value); }

        public string Memo { get => Ler<string>(); set => Gravar(value); }

        public string ProjectCode { get => Ler<string>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime ReferenceDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime VatDate { get => Ler<DateTime>(); set => Gravar(value); }

        public JournalEntries_Lines Lines => _linhas ?? (_linhas = new JournalEntries_LinesNaSessao(this));

        public bool GetByKey(int transId) => Carregar(transId);
    }
}
