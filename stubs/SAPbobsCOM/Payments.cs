// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    /// <summary>
    /// Declares only some of the DI API's Payments members; collections such as Checks or
    /// CreditCards are absent here.
    /// </summary>
    public interface Payments
    {
        int DocEntry { get; }

        DateTime DocDate { get; set; }

        DateTime TaxDate { get; set; }

        DateTime DueDate { get; set; }

        string CardCode { get; set; }

        string CardName { get; set; }

        string Address { get; set; }

        string Remarks { get; set; }

        string JournalRemarks { get; set; }

        string ProjectCode { get; set; }

        string CashAccount { get; set; }

        double CashSum { get; set; }

        int BPLID { get; set; }

        BoRcptTypes DocType { get; set; }

        BoPaymentsObjectType DocObjectCode { get; set; }

        double BillOfExchangeAmount { get; set; }

        BillOfExchange BillOfExchange { get; }

        Payments_Invoices Invoices { get; }

        DataBrowser Browser { get; }

        int Add();

        int Update();

        int Cancel();

        bool GetByKey(int docEntry);

        string GetAsXML();
    }
}
