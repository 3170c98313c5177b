// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// a session on a company. No SAP Business One server is reachable from here: the session
// connects once it names a server, a company and a user, and keeps its transaction state. It hands
// out the business objects and services that the add-on calls (the ...NaSessao classes), which keep
// what is added in the session (payments, journal entries and deposits also write their rows into the
// company's tables once connected), and the user tables and fields (MetadadosDeUsuario), queries
// (RecordsetNoBanco), bank statement lines (BankPagesNoBanco) and external reconciliations
// (ExternalReconciliationsServiceNoBanco), which reach the company's database as the session names it
// (BancoDaEmpresa). Items and alternative catalogue numbers, which no job asks
// for, are refused and recorded as the last error.
using System;

namespace SAPbobsCOM
{
    public class Company : ICompany
    {
        private int _lastErrorCode;
        private string _newObjectKey = "";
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
            switch (objectType)
            {
                case BoObjectTypes.oUserFields: return new UserFieldsMDDaEmpresa(MetadadosDeUsuario.Da(this), Fail);
                case BoObjectTypes.oUserTables: return new UserTablesMDDaEmpresa(MetadadosDeUsuario.Da(this), Fail);
                case BoObjectTypes.BoRecordset: return new RecordsetNoBanco(this);
                case BoObjectTypes.oIncomingPayments:
                case BoObjectTypes.oVendorPayments: return new PaymentsNaSessao(this, objectType);
                case BoObjectTypes.oJournalEntries: return new JournalEntriesNaSessao(this, objectType);
                case BoObjectTypes.oJournalVouchers: return new JournalVouchersNaSessao(this);
                case BoObjectTypes.oBillOfExchangeTransactions: return new BillOfExchangeTransactionNaSessao(this);
                case BoObjectTypes.oBusinessPartners: return new BusinessPartnersNaSessao(this);
                case BoObjectTypes.oCreditCards: return new CreditCardsNaSessao(this);
                case BoObjectTypes.oAttachments2: return new Attachments2NaSessao(this);
                case BoObjectTypes.oBankPages: return new BankPagesNoBanco(this);
                case BoObjectTypes.oFormattedSearches: return new FormattedSearchesNaSessao(this);
                case BoObjectTypes.oUserQueries: return new UserQueriesNaSessao(this);
                case BoObjectTypes.oQueryCategories: return new QueryCategoriesNaSessao(this);
                case BoObjectTypes.oUserPermissionTree: return new UserPermissionTreeNaSessao(this);
                case BoObjectTypes.oItems:
                case BoObjectTypes.oAlternateCatNum:
                    Fail(-1, $"Objeto {objectType} não disponível sem o SAP Business One.");
                    throw new NotSupportedException(_lastErrorDescription);
                // The marketing documents, named or by their number.
                default: return new DocumentsNaSessao(this, objectType);
            }
        }

        public virtual CompanyService GetCompanyService() => new CompanyServiceNaSessao(this);

        /// <summary>
        /// The key of the last object added in this session.
        /// </summary>
        public virtual string GetNewObjectKey() => _newObjectKey;

        internal void ChaveAdicionada(string chave) => _newObjectKey = chave;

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
