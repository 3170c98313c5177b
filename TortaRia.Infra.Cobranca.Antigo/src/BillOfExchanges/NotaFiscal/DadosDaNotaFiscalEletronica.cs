/*
 * Fetches electronic invoice data for one document. ObterChaveDaNotaFiscal builds SQL with
 * GetQueryNfe, runs it through Connection.Instance, demands exactly one row and maps that row into
 * a NotaFiscal. The query reads the invoice from the company's OINV table and joins the
 * SettingCompany, Process and ProcessStatus tables. It keeps only processes with status 4 or those
 * flagged as canceled. The SQL text adapts to a hosted environment and to HANA versus other
 * servers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges.NotaFiscal
{
    internal class DadosDaNotaFiscalEletronica
    {
        public const string NOME_DA_CHAVE_DA_NOTA = "CHAVE_DA_NOTA";
        public const string NOME_DO_STATUS_DA_NOTA = "STATUS_DA_NOTA";
        public const string NOME_DO_TIPO_DA_NOTA = "TIPO_DA_NOTA";

        public const string NOME_DO_DATA_DE_EMISSAO = "DATA_EMISSAO";

        public const string NOME_DO_NUMERO_DA_NOTA = "NUMERO_DA_BOTA";

        public const string NOME_DO_VALOR_TOTAL = "VALOR_TOTAL";

        public NotaFiscal ObterChaveDaNotaFiscal(BoeDocTypeEnum docType, string companyDb, int docEntry)
        {
            // The enum's numeric value becomes the DocType filter, e.g. BoeDocTypeEnum.Invoice
            // gives 13.
            string query = GetQueryNfe(companyDb, docEntry, Convert.ToInt32(docType));

            List<DataRow> query_results = Connection.Instance.SqlServerQuery(query).AsEnumerable().ToList();

            if (!query_results.Any())
                throw new Exception(string.Format("Não foi encontrado chave da nota fiscal de saída [{0}].[OINV] e DocEntry [{1}].", companyDb, docEntry));

            // Only one row may remain after distinct, so Single below cannot throw.
            if (query_results.Count > 1)
                throw new Exception(string.Format("Foi encontrado mais de uma chave da nota fiscal de saída [{0}].[OINV] e DocEntry [{1}].", companyDb, docEntry));

            var row = query_results.Single();
            // Field<T> throws InvalidCastException unless each column's type matches exactly, e.g.
            // the serial must come back as int before it is turned into text.
            return new NotaFiscal
                   {
                       ChaveDaNota = row.Field<string>("ChaveDaNota"),
                       StatusDaNota = ObterStatusDaNota(row.Field<int>("StatusDaNota")),
                       TipoDeEmissao = "01",
                       NumeroDaNota = row.Field<int>("NumeroDaNota").ToString(),
                       DataEmissao = row.Field<DateTime>("DataEmissao"),
                       ValorTotal = row.Field<decimal>("ValorTotal"),
                   };
        }

        /// <summary>
        /// Status 4 gives "01". Anything else, which the query only lets through for processes with
        /// IsCanceled set, gives "02".
        /// </summary>
        private static string ObterStatusDaNota(int statusDoInvoice)
        {
            switch (statusDoInvoice)
            {
                case 4:
                    return "01";
                default:
                    return "02";
            }
        }

        private static string GetQueryNfe(string companyDb, int docEntry, int docType)
        {
            // A null companyDb becomes empty. Double quotes are doubled for use inside the quoted
            // identifier, and single quotes are doubled for the string literal; docEntry and
            // docType are ints and go in as they are.
            string companyDbIdentifier = (companyDb ?? "").Replace("\"", "\"\"");
            string companyDbLiteral = (companyDb ?? "").Replace("'", "''");

            string schemeDbNfe = $"\"{companyDbIdentifier}\"";
            // Hosted environments keep the Process, ProcessStatus and SettingCompany tables in the
            // company's own schema; otherwise they are read from "DBInvOne".
            string schemeDbEnum = Connection.Instance.ConnectionParameter.IsHostedEnvironment ? schemeDbNfe : "\"DBInvOne\"";

            // Outside HANA the extra dot yields three-part names with an empty middle part, e.g.
            // "DB".."OINV"; HANA gets "DB"."OINV".
            if (!Connection.Instance.IsHana)
            {
                schemeDbEnum += ".";
                schemeDbNfe += ".";
            }

            string query = $@"Select distinct 
                     ""proces"".""KeyNfe"" as ""ChaveDaNota"",
                     ""procStatus"".""ID"" as ""StatusDaNota"",
                     ""inv0"".""Serial"" as ""NumeroDaNota"",
                     ""inv0"".""DocDate"" as ""DataEmissao"",
                     ""inv0"".""DocTotal"" as ""ValorTotal""
                From
	                {schemeDbNfe}.""OINV"" as ""inv0""
	                inner join {schemeDbEnum}.""SettingCompany"" as ""settComp"" On ""settComp"".""CompanyDb"" = '{companyDbLiteral}'
	                Inner join {schemeDbEnum}.""Process"" as ""proces"" On ""proces"".""DocEntry"" = ""inv0"".""DocEntry"" And ""proces"".""CompanyId"" = ""settComp"".""CompanyId""
	                inner join {schemeDbEnum}.""ProcessStatus"" as ""procStatus"" On ""procStatus"".""ID"" = ""proces"".""StatusId""
                Where
	                (""proces"".""StatusId"" = 4 or ""proces"".""IsCanceled"" = 1)
                    AND ""proces"".""DocType"" = {docType}
                    And ""inv0"".""DocEntry"" = {docEntry} ";

            return query;
        }

        public class NotaFiscal
        {
            public string ChaveDaNota { get; set; }

            public string StatusDaNota { get; set; }

            public string TipoDeEmissao { get; set; }

            public string NumeroDaNota { get; set; }

            public decimal ValorTotal { get; set; }

            public DateTime DataEmissao { get; set; }
        }
    }
}
