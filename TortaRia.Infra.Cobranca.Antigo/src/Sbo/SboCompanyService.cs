/*
 * Keeps one shared registry of SAP Business One DI API connections, keyed by local company id and
 * reached through the Instance singleton, since the constructor is private. ConnetCompanies loads
 * the local company record and either reuses an open connection to the same company database or
 * opens a new one through GetDiCompany. That method combines the server and database credentials
 * from the global Connection with the company's own user and password. StartTransaction and
 * EndTransaction open and close transactions on every registered connection and keep the
 * InTransaction flag, which GetDiCompany reads so that a connection opened mid-transaction joins
 * in. DisconectAllCompany disconnects all connections and empties the registry.
 */
using TortaRia.Infra.Cobranca.Antigo.Companies;
using TortaRia.Infra.Cobranca.Antigo.Servico.Exceptions;
using Nampula.DI;
using Nampula.DI.B1;
using Nampula.DI.B1.Version;
using Nampula.Framework;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Infra.Cobranca.Antigo.Sbo
{
    public class SboCompanyService : Dictionary<int, Company>
    {
        private SboCompanyService() : base()
        {

        }

        public static SboCompanyService Instance { get { return Singleton<SboCompanyService>.Instance; } }

        public void ConnetCompanies(int pCompanyIds)
        {
            var company = DbMeldeVel.GetByKey<CompanyLocal>(pCompanyIds, Name: "Empresa");
            // Returns early for an id that is already registered.
            if (ContainsKey(company.Id))
                return;

            // The match is by CompanyDB, so ids 1 and 2 that both point at database X share one
            // Company object.
            var sboCompany = Values.FirstOrDefault(c => c.CompanyDB == company.CompanyDb) ?? GetDiCompany(company);

            Add(company.Id, sboCompany);
        }

        public Company GetDiCompany(CompanyLocal company)
        {
            var sboCompany = new Company();
            var connectionParameter = Connection.Instance.ConnectionParameter;
            sboCompany.CompanyDB = company.CompanyDb;
            sboCompany.DbPassword = connectionParameter.DBPassword;
            sboCompany.DbUserName = connectionParameter.DBUser;
            // A license server is set only when EqualOrMoreThenSap92Pl05 returns false.
            if (!SboVersion.EqualOrMoreThenSap92Pl05())
                sboCompany.LicenseServer = GetLicenseServer(connectionParameter.CompanyDb);
            sboCompany.Password = company.Password;
            sboCompany.Server = connectionParameter.Server;
            sboCompany.UserName = company.UserName;
            sboCompany.UseTrusted = false;
            // HANA is taken from the global connection; otherwise the SQL Server version is
            // queried.
            sboCompany.DbServerType = Connection.Instance.IsHana ? BoDataServerTypes.dst_HANADB : GetDbServerType();
            sboCompany.language = BoSuppLangs.ln_Portuguese_Br;
            sboCompany.XmlExportType = BoXmlExportTypes.xet_ExportImportMode;
            // Connect returns 0 on success. Any other code raises an exception carrying the DI
            // error description.
            if (sboCompany.Connect() != 0)
                throw new ConnectionCompanyException($"Não foi possível conectar a empresa :{company.Id} : {company.CompanyDb} \nError : {sboCompany.GetLastErrorDescription()}");

            // A connection opened while the registry is in a transaction starts its own, matching
            // the others.
            if (InTransaction)
                StartTransaction(sboCompany);

            return sboCompany;
        }

        public static BoDataServerTypes GetDbServerType()
        {
            var productVersion =
                Connection.Instance
                    .SqlExecuteScalar<string>("SELECT SERVERPROPERTY('productversion')");
            // SERVERPROPERTY('productversion') returns text such as "15.0.2000.5", whose prefix
            // "15" selects dst_MSSQL2019. Any prefix not listed falls back to dst_MSSQL2014.
            switch (productVersion.Substring(0, 2))
            {
                case "16":
                    return BoDataServerTypes.dst_MSSQL2022;
                case "15":
                    return BoDataServerTypes.dst_MSSQL2019;
                case "14":
                    return BoDataServerTypes.dst_MSSQL2017;
                case "13":
                    return BoDataServerTypes.dst_MSSQL2016;
                case "12":
                    return BoDataServerTypes.dst_MSSQL2014;
                case "11":
                    return BoDataServerTypes.dst_MSSQL2012;
                case "10":
                    return BoDataServerTypes.dst_MSSQL2008;
                default:
                    return BoDataServerTypes.dst_MSSQL2014;
            }
        }

        public string GetLicenseServer(string pCompanyDb)
        {
            var licenseServer = new LicenseServer().GetAll().FirstOrDefault();

            // Throws when GetAll returns no rows; otherwise the LSRV value of the first row is
            // used.
            if (licenseServer == null)
                throw new System.Exception("Servidor de licença não foi encontrado no SAP");

            return licenseServer.LSRV;
        }

        public bool DisconectAllCompany()
        {
            foreach (var item in Values)
            {
                item.Disconnect();
            }

            // The keys are copied with ToList because removing entries while enumerating the live
            // Keys collection throws InvalidOperationException.
            foreach (var item in Keys.ToList())
            {
                Remove(item);
            }

            // Forces a full collection and waits for finalizers once the registry no longer
            // references the connections.
            GC.Collect();
            GC.WaitForFullGCComplete();
            GC.WaitForPendingFinalizers();

            // Returns true whenever no exception was thrown.
            return true;
        }

        public void StartTransaction()
        {
            // The flag is set before the loop, so connections added later through GetDiCompany
            // also start a transaction.
            InTransaction = true;
            foreach (var item in Values)
            {
                // An already open transaction is rolled back before the new one starts, so its
                // pending work is discarded.
                if (item.InTransaction)
                    item.EndTransaction(BoWfTransOpt.wf_RollBack);
                StartTransaction(item);
            }
        }

        private void StartTransaction(Company pSboCompany)
        {
            pSboCompany.StartTransaction();
        }

        public void EndTransaction(BoWfTransOpt pTrans)
        {
            // pTrans chooses commit or rollback for all connections alike. Only connections with
            // an open transaction are ended.
            InTransaction = false;
            foreach (var item in Values)
            {
                if (item.InTransaction)
                    item.EndTransaction(pTrans);
            }
        }

        /// <summary>
        /// Only StartTransaction and EndTransaction change this flag.
        /// </summary>
        public bool InTransaction {get; private set;}
    }
}
