// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served):
// converts a document object type to and from the SAP number stored in the tables.
namespace Nampula.DI.B1.Documents
{
    public static class DocumentObjectType
    {
        public static eDocumentObjectType ToDocumentObjectTypeEnum(int value) => (eDocumentObjectType)value;

        public static int ToInt32(eDocumentObjectType value) => (int)value;
    }
}
