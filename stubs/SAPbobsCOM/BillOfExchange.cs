// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    public interface BillOfExchange
    {
        DateTime BillOfExchangeDueDate { get; set; }

        string PaymentMethodCode { get; set; }

        string Remarks { get; set; }

        string BPBankCountry { get; set; }

        string BPBankCode { get; set; }

        string BPBankAct { get; set; }
    }
}
