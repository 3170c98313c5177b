// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface Document_Lines
    {
        string ItemCode { get; set; }

        double Quantity { get; set; }

        double LineTotal { get; set; }
    }
}
