// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// a session on an SAP Business One company.
namespace SAPbobsCOM
{
    public interface ICompany
    {
        string Server { get; set; }

        string CompanyDB { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        string DbUserName { get; set; }

        string DbPassword { get; set; }

        bool UseTrusted { get; set; }

        BoDataServerTypes DbServerType { get; set; }

        string LicenseServer { get; set; }

        string SLDServer { get; set; }

        BoSuppLangs language { get; set; }

        BoXmlExportTypes XmlExportType { get; set; }

        bool XMLAsString { get; set; }

        /// <summary>
        /// The SAP Business One version number (1000320 for 10.0 FP 2602).
        /// </summary>
        int Version { get; }

        bool Connected { get; }

        bool InTransaction { get; }

        int Connect();

        void Disconnect();

        void StartTransaction();

        void EndTransaction(BoWfTransOpt endType);

        object GetBusinessObject(BoObjectTypes objectType);

        CompanyService GetCompanyService();

        string GetNewObjectKey();

        int GetLastErrorCode();

        string GetLastErrorDescription();

        void GetLastError(out int errCode, out string errMsg);
    }
}
