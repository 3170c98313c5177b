// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    public interface Document_Installments
    {
        DateTime DueDate { get; set; }

        void SetCurrentLine(int lineNum);
    }
}
