// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface UserFieldsMD
    {
        string TableName { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        BoFieldTypes Type { get; set; }

        BoFldSubTypes SubType { get; set; }

        int EditSize { get; set; }

        BoYesNoEnum Mandatory { get; set; }

        string LinkedTable { get; set; }

        string DefaultValue { get; set; }

        UDFLinkedSystemObjectTypesEnum LinkedSystemObject { get; set; }

        ValidValuesMD ValidValues { get; }

        int Add();

        /// <summary>
        /// Loads the field FieldID of the table; false when there is none.
        /// </summary>
        bool GetByKey(string TableName, int FieldID);

        int Update();

        int Remove();
    }
}
