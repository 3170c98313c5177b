// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    /// <summary>
    /// Declares only some of the DI API's JournalEntries_Lines members, so the rest are absent
    /// here.
    /// </summary>
    public interface JournalEntries_Lines
    {
        int Count { get; }

        string AccountCode { get; set; }

        string Reference1 { get; set; }

        string LineMemo { get; set; }

        string ProjectCode { get; set; }

        string CostingCode { get; set; }

        string CostingCode2 { get; set; }

        string CostingCode3 { get; set; }

        string CostingCode4 { get; set; }

        string CostingCode5 { get; set; }

        int BPLID { get; set; }

        double Debit { get; set; }

        double Credit { get; set; }

        DateTime ReferenceDate1 { get; set; }

        DateTime ReferenceDate2 { get; set; }

        DateTime VatDate { get; set; }

        DateTime DueDate { get; set; }

        DateTime TaxDate { get; set; }

        void Add();

        void SetCurrentLine(int lineNum);
    }
}
