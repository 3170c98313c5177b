// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the lines
// of a journal entry (its group JournalEntries_Lines).
using System;

namespace SAPbobsCOM
{
    internal class JournalEntries_LinesNaSessao : LinhasDoSap, JournalEntries_Lines
    {
        internal JournalEntries_LinesNaSessao(ObjetoDoSap lancamento) : base(lancamento, "JournalEntries_Lines")
        {
        }

        public string AccountCode { get => Ler<string>(); set => Gravar(value); }

        public string Reference1 { get => Ler<string>(); set => Gravar(value); }

        public string LineMemo { get => Ler<string>(); set => Gravar(value); }

        public string ProjectCode { get => Ler<string>(); set => Gravar(value); }

        public string CostingCode { get => Ler<string>(); set => Gravar(value); }

        public string CostingCode2 { get => Ler<string>(); set => Gravar(value); }

        public string CostingCode3 { get => Ler<string>(); set => Gravar(value); }

        public string CostingCode4 { get => Ler<string>(); set => Gravar(value); }

        public string CostingCode5 { get => Ler<string>(); set => Gravar(value); }

        public int BPLID { get => Ler<int>(); set => Gravar(value); }

        public double Debit { get => Ler<double>(); set => Gravar(value); }

        public double Credit { get => Ler<double>(); set => Gravar(value); }

        public DateTime ReferenceDate1 { get => Ler<DateTime>(); set => Gravar(value); }

        /// <summary>
        /// In this stub, an entry that GetByKey reads from the company gets no ReferenceDate2 or
        /// VatDate on its lines, because the lines' column map holds neither; the DI API loads
        /// both.
        /// </summary>
        public DateTime ReferenceDate2 { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime VatDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }
    }
}
