// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): an SAP
// document's object type, by its SAP number (13 an A/R invoice, ...).
namespace Nampula.DI.B1.Documents
{
    public enum eDocumentObjectType
    {
        None = 0,
    }
}
