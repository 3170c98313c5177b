// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): the
// yes/no flag as SAP's tables store it, "Y" or "N".
namespace Nampula.DI.B1
{
    public static class YesNoClass
    {
        public static string ToYesNoString(eYesNo value) => value == eYesNo.tYES ? "Y" : "N";
    }
}
