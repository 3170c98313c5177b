// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface ITaxExtension
    {
        int MainUsage { get; set; }
    }
}
