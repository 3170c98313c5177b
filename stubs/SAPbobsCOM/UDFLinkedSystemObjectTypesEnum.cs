// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// the code only casts its own numbers to it.
namespace SAPbobsCOM
{
    public enum UDFLinkedSystemObjectTypesEnum
    {
    }
}
