// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// a session on a company. No SAP Business One server is reachable from here: the session
// connects once it names a server, a company and a user, and keeps its transaction state and the
// user tables and fields created in it (in memory, for the process); other business objects are
// not held, so asking for one fails and is recorded as the last error.
using System;

namespace SAPbobsCOM
{
    public class Company : ICompany
    {
        private int _lastErrorCode;
        private string _lastErrorDescription = "";

        public virtual string Server { get; set; }

        public virtual string CompanyDB { get; set; }

        public virtual string UserName { get; set; }

        public virtual string Password { get; set; }

        public virtual string DbUserName { get; set; }

        public virtual string DbPassword { get; set; }

        public virtual bool UseTrusted { get; set; }

        public virtual BoDataServerTypes DbServerType { get; set; }

        public virtual string LicenseServer { get; set; }

        public virtual string SLDServer { get; set; }

        public virtual BoSuppLangs language { get; set; }

        public virtual BoXmlExportTypes XmlExportType { get; set; }

        public virtual bool XMLAsString { get; set; }

        /// <summary>
        /// No SAP Business One release stands behind the stand-in, so none is reported.
        /// </summary>
        public virtual int Version => 0;

        public virtual bool Connected { get; private set; }

        public virtual bool InTransaction { get; private set; }

        /// <summary>
        /// 0 when connected; otherwise the error code, with its description in GetLastErrorDescription.
        /// </summary>
        public virtual int Connect()
        {
            if (string.IsNullOrEmpty(Server) || string.IsNullOrEmpty(CompanyDB) || string.IsNullOrEmpty(UserName))
                return Fail(-1, "Servidor, empresa e usuário são obrigatórios para conectar.");
            Connected = true;
            return Fail(0, "");
        }

        public virtual void Disconnect()
        {
            Connected = false;
            InTransaction = false;
        }

        public virtual void StartTransaction()
        {
            if (!Connected) throw new InvalidOperationException("Empresa não conectada.");
            if (InTransaction) throw new InvalidOperationException("Já existe uma transação aberta.");
            InTransaction = true;
        }

        public virtual void EndTransaction(BoWfTransOpt endType)
        {
            if (!InTransaction) throw new InvalidOperationException("Não existe transação aberta.");
            InTransaction = false;
        }

        public virtual object GetBusinessObject(BoObjectTypes objectType)
        {
            // User tables and fields are kept for the session, per server and company database.
            if (objectType == BoObjectTypes.oUserFields)
                return new UserFieldsMDEmMemoria(MetadadosDeUsuario.Da(this), Fail);
            if (objectType == BoObjectTypes.oUserTables)
                return new UserTablesMDEmMemoria(MetadadosDeUsuario.Da(this), Fail);

            Fail(-1, $"Objeto {objectType} não disponível sem o SAP Business One.");
            throw new NotSupportedException(_lastErrorDescription);
        }

        public virtual CompanyService GetCompanyService()
        {
            Fail(-1, "Serviços da empresa não disponíveis sem o SAP Business One.");
            throw new NotSupportedException(_lastErrorDescription);
        }

        /// <summary>
        /// The key of the last object added; none is ever added here.
        /// </summary>
        public virtual string GetNewObjectKey() => "";

        public virtual int GetLastErrorCode() => _lastErrorCode;

        public virtual string GetLastErrorDescription() => _lastErrorDescription;

        public virtual void GetLastError(out int errCode, out string errMsg)
        {
            errCode = _lastErrorCode;
            errMsg = _lastErrorDescription;
        }

        internal int Fail(int code, string description)
        {
            _lastErrorCode = code;
            _lastErrorDescription = description;
            return code;
        }
    }
}
