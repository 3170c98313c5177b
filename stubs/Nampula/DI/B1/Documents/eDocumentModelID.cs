// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): a
// fiscal document model, by its SAP number (the AbsEntry of ONFM).
namespace Nampula.DI.B1.Documents
{
    public enum eDocumentModelID
    {
        None = 0,
    }
}
