// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): SAP's
// yes/no flag.
namespace Nampula.DI.B1
{
    public enum eYesNo
    {
        tNO = 0,
        tYES = 1,
    }
}
