// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the key
// of a deposit that the deposits service adds or cancels.
namespace SAPbobsCOM
{
    internal class DepositParamsNaSessao : DepositParams
    {
        public int AbsEntry { get; set; }
    }
}
