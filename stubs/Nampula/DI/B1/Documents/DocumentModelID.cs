// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served):
// converts a document model to and from the SAP number stored in the tables.
namespace Nampula.DI.B1.Documents
{
    public static class DocumentModelID
    {
        public static eDocumentModelID ToDocumentModelIDEnum(int value) => (eDocumentModelID)value;

        public static int ToInt32(eDocumentModelID value) => (int)value;
    }
}
