// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    public interface JournalEntries
    {
        string Reference { get; set; }

        string Reference3 { get; set; }

        string Memo { get; set; }

        string ProjectCode { get; set; }

        DateTime DueDate { get; set; }

        DateTime TaxDate { get; set; }

        DateTime ReferenceDate { get; set; }

        DateTime VatDate { get; set; }

        JournalEntries_Lines Lines { get; }

        DataBrowser Browser { get; }

        int Add();

        int Update();

        int Cancel();

        bool GetByKey(int transId);
    }
}
