// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    /// <summary>
    /// Declares only a small subset of the DI API's Documents members, so any other member is
    /// absent here.
    /// </summary>
    public interface Documents
    {
        string CardCode { get; set; }

        string CardName { get; set; }

        DateTime DocDate { get; set; }

        DateTime TaxDate { get; set; }

        DateTime DocDueDate { get; set; }

        string Comments { get; set; }

        string PaymentMethod { get; set; }

        int BPL_IDAssignedToInvoice { get; set; }

        DownPaymentTypeEnum DownPaymentType { get; set; }

        BoYesNoEnum ReserveInvoice { get; set; }

        BoObjectTypes DocObjectCode { get; set; }

        int AttachmentEntry { get; set; }

        TaxExtension TaxExtension { get; }

        Document_Lines Lines { get; }

        Document_Installments Installments { get; }

        UserFields UserFields { get; }

        DataBrowser Browser { get; }

        int Add();

        int Update();

        bool GetByKey(int docEntry);

        Documents CreateCancellationDocument();
    }
}
